/*
 * Plays a timed list of cutscene actions: Play freezes the player and hides the game GUI, Update
 * calls the current action each frame and moves on when its time window ends, and Stop restores
 * the camera, GUI and player. Actions can pause the clock through Block and UnBlock.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InGameCutscene : MonoBehaviour {

    [SerializeField]
    public List<ActionListLink> Actions = new List<ActionListLink>();
    [SerializeField]
    public List<GameObject> DestroyOnStop = new List<GameObject>();

    public bool ShowDestroyList;
    public bool PlayOnAwake = false;
    public bool canFastForward = true;
    public Texture2D Static;
    float StaticHeight = Screen.height;

    public Texture2D nextIcon;

    public float time = 0;
    int index = 0;
    Transform BlackPlane;
    bool Playing;
    Vector3 DefaultCameraPos;
    float DefaultCameraSize;
    Transform guiController;
    Transform player;
    bool blocked = false;
    bool fastForwarding = false;
    float fastForwardDelay;

    /// <summary>
    /// Returns the action after the current one, or null when the current one is the last or the
    /// list is empty.
    /// </summary>
    public Action NextAction {
        get {
            if (index < Actions.Count - 1) {
                return Actions[index + 1].body;
            }
            return null;
        }
    }

    void Start() {
        guiController = GameGUIController.instance.transform;
        BlackPlane = transform.Find("BlackPlane");
        DefaultCameraSize = Camera.mainCamera.orthographicSize;
        DefaultCameraPos = Camera.mainCamera.transform.position;
        // On a restart the cutscene is skipped straight to Stop, so the player and GUI are
        // restored without replaying it.
        if (PlayOnAwake) {
            if (!State.isRestart) {
                State.isBeforeStart = true;
                Play();
            }
            else {
                Stop();
            }
        }
    }

    public void Play() {
        enabled = true;
        Playing = true;
        time = 0;
        // guiController is assigned in Start, so a Play call made before Start leaves the player
        // unfrozen.
        if (guiController != null) {
            guiController.active = false;
            PlayerController.instance.enabled = false;
            PlayerController.instance.Stationary = true;
            PlayerController.instance.collider.enabled = false;
            PlayerController.instance.rigidbody.velocity = Vector3.zero;
            PlayerController.instance.rigidbody.Sleep();
            PlayerController.instance.transform.Find("PlayerCollider").collider.enabled = false;
            if(PlayerController.instance.transform.parent) {
				PlayerController.instance.transform.parent.SendMessage("ReleasePlayer");
			}
            Vector3 temp = PlayerController.instance.transform.localScale;
            // Forces a positive x scale so the player is not mirrored during the scene.
            temp.x = Mathf.Abs(temp.x);
            PlayerController.instance.transform.localScale = temp;
            PlayerController.instance.StopTrail();
        }
        State.CutScenePlaying = true;
        NpcBob[] Npcs = GameObject.FindObjectsOfType(typeof(NpcBob)) as NpcBob[];
        foreach (NpcBob bob in Npcs) {
            if (!bob.enabled) {
                bob.enabled = true;
            }
        }
    }

    void Update() {
        if (Playing) {
			if(PlayerController.instance.transform.parent) {
				PlayerController.instance.transform.parent.SendMessage("ReleasePlayer");
			}
            // With PlayOnAwake the screen fades in over the first second as time runs from 0 to 1.
            if (time <= 1 && PlayOnAwake) {
                DimScreen.instance.Alpha = 1 - time;
            }
            if (index < Actions.Count) {
                // An action is called on every frame once time reaches its start, not just once,
                // and receives this cutscene so it can Block or UnBlock.
                if (time >= Actions[index].body.time) {
                    Actions[index].body.Call(this);
                }
                if (!blocked) {
                    // Once the current action's start plus maxTime has passed, the next action's
                    // start is set to now plus its delay; at time 2 with delay 0.5 it starts at
                    // 2.5. The clock does not advance on that frame, and the last action is never
                    // left, so it keeps being called until Stop.
                    if (index < Actions.Count - 1 && time >= Actions[index].body.time + Actions[index].body.maxTime) {
                        index++;
                        Actions[index].body.time = time + Actions[index].body.delay;
                    }
                    else {
                        time += Time.deltaTime;
                    }
                }
            }
        }
        else if (enabled) {
            // Runs once after Stop: resets the music pitch and disables the component.
            SoundController.instance.TrackPitch(1);
            enabled = false;
        }
    }

    public void Block() {
        blocked = true;
    }

    public void UnBlock() {
        blocked = false;
    }

    public bool IsBlocked() {
        return blocked;
    }

    /// <summary>
    /// Stop does not reset index and Play resets only time, so playing again resumes at the current
    /// action.
    /// </summary>
    public void Stop(bool resetCamera = true) {
        Playing = false;
        State.isBeforeStart = false;
        State.isRestart = false;
        if (resetCamera) {
            Camera.mainCamera.orthographicSize = DefaultCameraSize;
            Camera.mainCamera.transform.position = DefaultCameraPos;
        }
        State.CutScenePlaying = false;
        guiController.active = true;
        PlayerController.instance.Reset();
        if (ScoreController.instance.isBoss) {
            ScoreController.instance.ShowBossHealth();
        }
        foreach (GameObject obj in DestroyOnStop) {
            Destroy(obj);
        }
    }

    public struct ListData {
        public ListData(int Index, ActionListLink Link) {
            index = Index;
            link = Link;
        }
        public int index;
        public ActionListLink link;
    }

    public void AddBefore(ListData data) {
        // AddBefore inserts at the given index and AddAfter one past it; with index 2 the link
        // becomes element 2 or 3 respectively.
        Actions.Insert(data.index, data.link);
    }

    public void AddAfter(ListData data) {
        Actions.Insert(data.index + 1, data.link);
    }
}
