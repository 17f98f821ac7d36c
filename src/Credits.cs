/*
 * Scrolls a TextMesh upward at speed units per second from a fixed start point, showing the
 * credits string picked by the current language index.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
    TextMesh text;
    public string[] creditsText = new string[10];
    public float speed;
    public TextAnchor anchor;
    public static Credits instance;

    void Awake() {
        instance = this;
        text = transform.GetComponent<TextMesh>();
        text.anchor = anchor;
    }

    void OnEnable() {
        transform.position = new Vector3(8, -6, -9.5F);
        text.text = creditsText[State.CurrentLanguage.index];
    }

    void Update() {
        transform.position += Vector3.up * speed * Time.deltaTime;
        // Deactivates itself once the menu leaves the Credits state; scrolling offscreen also
        // sends the menu back to Options.
        if (MainMenuGUI.GUIState != MainMenuGUI.GUIStateOptions.Credits) {
            active = false;
        }
    }

    void OnBecameInvisible() {
        active = false;
        MainMenuGUI.SetGUIState(MainMenuGUI.GUIStateOptions.Options);
    }
}
