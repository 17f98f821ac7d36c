/*
 * Fires a delayed TriggerActivate message at its parent, or at a set target, when the player or a
 * can enters it. It hides itself at once so that it fires a single time, and it removes itself
 * once it has been left behind off-screen.
 */
using UnityEngine;
using System.Collections;

public class TriggerController : MonoBehaviour {

	public float DelayTime;

	public Transform target;
	

	// Use this for initialization
	void Start () 
	{
		if(transform.parent != null)
		{
			target = transform.parent;
		}	
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(obj.tag == "Player Collider" || obj.tag == "Can Trigger")
		{
			object[] parms = new object[]{"TriggerActivate", target,DelayTime};
			// StartCoroutine by name takes one argument, so the message name, receiver and delay
			// travel packed in an object array.
			StartCoroutine("SendMessageDelay",parms);

			// Hiding and disabling the collider at once stops a second entry from queuing another
			// message during the delay.
			transform.renderer.enabled = false;
			transform.collider.enabled = false;

			SoundController.instance.PlayClip("GB_Audio_Sound Effects_Trigger",0.7f);
		}
	}

	IEnumerator SendMessageDelay(object[] parms)
	{
		string Message = (string) parms[0];
		Transform Receiver = (Transform) parms[1];
		float Delay = (float) parms[2];

		yield return new WaitForSeconds(Delay);

		Receiver.SendMessage(Message);

		transform.renderer.enabled = false;
		transform.collider.enabled = false;
	
	}
	

	void Update()
	{
		// This needs at least two children with renderers. An unparented trigger is destroyed only
		// when both are off-screen and it lies left of the camera.
		if(transform.parent == null &&
			!transform.GetChild(0).renderer.isVisible &&
				!transform.GetChild(1).renderer.isVisible)
		{
			
			if(transform.position.x < Camera.mainCamera.transform.position.x)
			{
				Destroy(gameObject);
			}

		}
	}
}
