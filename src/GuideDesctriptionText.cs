/*
 * Shows its GUIText only while the player is at the start and earlier player positions have been
 * recorded.
 */
using UnityEngine;

public class GuideDesctriptionText : MonoBehaviour {

    void Start() {
        guiText.enabled = false;
    }

    void Update() {
        guiText.enabled = PlayerController.instance.IsAtStart() && State.LastPlayerPositions.Count > 0;
    }
}
