/*
 * Runs the level intro on a five-second timeline. The screen fades in on the goal at zoom 3, pans
 * to the player, holds, then pans and zooms out to the play view. A second click within one second
 * skips the intro. It is turned off on restarts and boss levels. State.isBeforeStart stays true
 * only while the intro is running.
 */
using UnityEngine;

public class StartPan : MonoBehaviour 
{
	GameObject badger;
	GameObject goal;
	Transform BlackPlane;
	
	float CameraSize;
	float TotalTime;
	float skipTime = 0f;
	
	Vector3 FinalPosition = new Vector3(0,1,-10);
	
	Color colour = Color.black;
	
	// Use this for initialization
	void Awake ()
	{
		enabled = !State.isRestart &&
			!ScoreController.instance.isBoss &&
				enabled;
		
		// The play zoom shrinks as the screen widens: an aspect of 4/3 gives 7, and 16/9 gives
		// about 7.
		CameraSize = -2.25f*Camera.mainCamera.aspect + 11;	
		Camera.mainCamera.orthographicSize = CameraSize;
		
		if(!enabled)
		{
			State.isBeforeStart = false;
		}
	}
	
	void Start()
	{
		State.isRestart = false;
		State.isBeforeStart =  false;
			
		badger = GameObject.FindGameObjectWithTag("Player");
		goal = GameObject.FindGameObjectWithTag("Finish");
		BlackPlane = transform.FindChild("BlackPlane");
		
		Camera.mainCamera.orthographicSize = 3;
		Camera.mainCamera.transform.position = goal.transform.position + Vector3.back*10;
		
		BlackPlane.renderer.material.color = colour;
	}
	
	void Update()
	{
		if(!State.isPaused)
		{
			if(TotalTime <= 2)
			{
				colour.a = 1-TotalTime;
				BlackPlane.renderer.material.color = colour;
			}
			else if(TotalTime > 2 && TotalTime <=3)
			{
				// Between 2 and 3 seconds the camera moves from the goal to the player. From 3 to
				// 4 seconds nothing changes, so the camera holds on the player.
				Camera.mainCamera.transform.position = Vector3.Lerp(goal.transform.position,badger.transform.position,TotalTime-2) + Vector3.back*10;
			}
			else if(TotalTime > 4 && TotalTime < 5)
			{
				Camera.mainCamera.transform.position = Vector3.Lerp(badger.transform.position,FinalPosition,TotalTime-4) + Vector3.back*10;
				// Blends the zoom from 3 to CameraSize: at 4.5 seconds this is 1.5 + 0.5 *
				// CameraSize.
				Camera.mainCamera.orthographicSize = (5-TotalTime)*3 +(TotalTime-4)*CameraSize;
			}
			
			State.isBeforeStart = (TotalTime<5);
			
			if(!State.isBeforeStart)
			{
				Stop();
			}

			TotalTime+= Time.deltaTime;
			
			if(skipTime  >0) skipTime -=Time.deltaTime;
			
			if(Input.GetMouseButtonUp(0))
			{
				if(skipTime > 0)
				{
					Stop();
				}
				else
				{
					// The first click opens a one-second window, and a second click inside it
					// calls Stop.
					skipTime = 1; 
				}
				
			}			
			
		}
		else
		{
			// A pause cancels any pending first click.
			skipTime =0;
		}
		
	}
	
	/// <summary>
	/// Jumps straight to the end state, so skipping and finishing both leave the same camera and
	/// flags.
	/// </summary>
	void Stop()
	{
			Camera.mainCamera.orthographicSize = CameraSize;
			Camera.mainCamera.transform.position = FinalPosition;
			enabled = false;
			State.isBeforeStart =  false;
			DimScreen.instance.Alpha =0;
	}
	
}
