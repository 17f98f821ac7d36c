/*
 * Runs the goal vortex: when the player's collider enters the trigger, the player is frozen and
 * spun inward around the goal on a shrinking circle, then the goal shrinks away, destroys itself
 * and calls Win. Update works as a small state machine keyed on player, Radius and HoleScale.
 */
using UnityEngine;

public class GoalController : MonoBehaviour {
	
	public static GoalController instance;
	
	Transform player;
	float Radius;
    public float PlayerSpeed;
    float StartAngle;
    float EntryTime;
    float StartRadius;
    Vector3 StartScale;
	float HoleScale;
    bool playerEntered;
	
    public bool PlayerEntered {
        get { return playerEntered; }
    }

	void Awake () {
		instance = this;
		Radius = GetComponent<SphereCollider>().radius;
        StartRadius = Radius;
	}

    void OnTriggerEnter(Collider obj) {
        if (obj.tag == "Player Collider") {
            playerEntered = true;
            SoundController.instance.PlayClip("GB_Audio_Sound Effects_Vortex Going In", 0.7f);
            // For example Points 10 and Lives 2 give a Score of 9.
            ScoreController.instance.Score = ScoreController.instance.Points - 3 + ScoreController.instance.Lives;
            player = obj.transform.parent;
            EntryTime = Time.time;
            obj.collider.active = false;
            player.rigidbody.velocity = Vector3.zero;
            StartScale = player.localScale;
            StartScale.x = -StartScale.x;
            // Acos gives only 0 to π, so for a player below the goal the angle is mirrored to 2π
            // minus it; a player straight below yields π/2, turned into 3π/2.
            StartAngle = Mathf.Acos(Vector3.Dot(Vector3.right,(player.position - transform.position).normalized));
            if (player.position.y < transform.position.y) {
                StartAngle = (2 * Mathf.PI) - StartAngle;
            }
        }
    }
    void Update () {
        if (player && Radius > 0) {
            transform.forward = Vector3.forward;
            player.position = transform.position + Radius * new Vector3(Mathf.Cos(PlayerSpeed * (Time.time - EntryTime) + StartAngle), Mathf.Sin(PlayerSpeed * (Time.time - EntryTime) + StartAngle), 0);
            player.right = (transform.position - player.position).normalized;
            player.localScale = StartScale * Radius / StartRadius;
            // The radius shrinks by 0.01 per frame, not per second, so a collider radius of 1
            // takes 100 frames to finish the spiral.
            Radius -= 0.01f;
        }
        else if (player && HoleScale == 0) {
            // Runs for one frame only: HoleScale leaves zero here, so the disappear sound plays
            // once.
            SoundController.instance.PlayClip("GB_Audio_Sound Effects_Vortex Disappear", 0.7f);
            HoleScale += Time.deltaTime * 2f;
        }
        else if (player && HoleScale < 1) {
            player.position = transform.position;
			// HoleScale grows by twice deltaTime, so the goal shrinks from full size to zero in
			// about half a second while the player is held at its centre.
			transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, HoleScale);
			HoleScale += Time.deltaTime * 2f;
        }
        else if (player) {
            Destroy(gameObject);
            PlayerController.instance.Win();
        }
        else {
            // Before entry the goal tilts away from the player, the offset weighted by 1/1.5
            // against the fixed forward axis.
            transform.forward = (transform.position - PlayerController.instance.transform.position).normalized / 1.5f + Vector3.forward;
        }
    }
}
