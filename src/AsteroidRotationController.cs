using UnityEngine;

public class AsteroidRotationController : MonoBehaviour {

    float AngularVelocity;
    float Max = 0.6F;
    float Min = -0.6F;
    // Use this for initialization
    void Start () {
        // Each asteroid gets a fixed random spin between -0.6 and 0.6.
        AngularVelocity = Random.Range(Min, Max);
	}
	
	// Update is called once per frame
	void Update () {
        transform.RotateAround(Vector3.forward, AngularVelocity * Time.deltaTime);
	}
}
