/*
 * Plays a timed effect that runs off one time counter starting at -1. First a twinkle spins in at
 * the first point, then this object flies along a Bezier curve through Points while growing,
 * shrinking and trailing, and then the twinkle plays again at the last point. At the end it either
 * skips the level through State, or waits in RandomPlayDelay and replays.
 */
using UnityEngine;
using System.Collections;

public class SkipShipController : MonoBehaviour 
{
	public Vector3[] Points;
	public Transform Twinkle;
	
	private TrailRenderer trail;
	

	private float time = -1;
	
	public bool isSkip = true;
	private bool Playing = true;

	void Start()
	{
		transform.localScale = Vector3.zero;
		trail = GetComponent<TrailRenderer>();
		// Twinkle starts as the prefab and is replaced here by the scene instance that every phase
		// moves and scales.
		Twinkle = Instantiate(Twinkle,Points[0],Quaternion.identity) as Transform;

	}

	void Update()
	{

		if(Playing)
		{
			if(time < 0)
			{
				Twinkle.eulerAngles = Vector3.forward * time * -30;
				Twinkle.localScale = Vector3.one * Mathf.Sin(time * Mathf.PI);
			}
			else if(time<2)
			{
				Twinkle.active = false;
				// Dividing time by two maps the two-second flight onto the curve's 0..1 range; the
				// scale and trail width peak at time 1 and return to zero at time 2.
				transform.position = Bezier(Points,time/2);
				transform.localScale = Vector3.Lerp(Vector3.zero,3*Vector3.one,Mathf.Sin(time *Mathf.PI/2));
				trail.startWidth = 5 * Mathf.Sin(time *Mathf.PI/2);
			}
			else if(time <3)
			{
				Twinkle.active = true;
				Twinkle.position = Points[Points.Length-1];
				Twinkle.eulerAngles = Vector3.forward * time * -30;
				Twinkle.localScale = Vector3.one * Mathf.Sin((time - 2)*Mathf.PI);
			}
			else
			{
				Twinkle.active = false;
				renderer.enabled = false;
				if(isSkip)
				{
					State.SkipLevel();
					active = false;
				}
				else
				{
					Playing = false;
					StartCoroutine(RandomPlayDelay());
				}
			}
			time+= Time.deltaTime;
		}

	}
	
	IEnumerator RandomPlayDelay()
	{
		yield return new WaitForSeconds(Random.Range(30f,60f));
		Playing = true;
		time = -1;
		Twinkle.position = Points[0];
		renderer.enabled = true;
		
		Twinkle.active = true;
	}

	/// <summary>
	/// Builds the curve by repeated linear blending: with three points and t = 0.5, the two
	/// midpoints are blended again into one point, so at least two points are needed.
	/// </summary>
	Vector3 Bezier(Vector3[] points, float t)
	{
		Vector3[] newPoints = new Vector3[points.Length-1];

		for (int i = 0; i < newPoints.Length; i++)
		{
			newPoints[i] = points[i+1] * t + points[i] * (1-t);
		}

		if(newPoints.Length == 1) return newPoints[0];
		
		return Bezier(newPoints,t);
	}



}
