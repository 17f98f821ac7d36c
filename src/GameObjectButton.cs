/*
 * Turns a 3D object into a menu button: it can bob up and down, swaps between Normal and Hover
 * textures and shows a tooltip while the mouse is over it, and on click plays a sound and then
 * runs an action chosen by the GameObject's name. Hover is tracked by a flag that OnMouseOver sets
 * and each Update clears, so the normal look comes back even when OnMouseExit does not fire.
 * OnClick is virtual so a subclass can change the visual reset while still using ClickResponse.
 */
using UnityEngine;

public class GameObjectButton : MonoBehaviour {

    public bool Bob = true;
    public string SoundName;
    public Texture2D Normal, Hover;
    float amplitude = 0.3F;
    float phase = 0;
    public string ToolTipText;
    public TextMesh ToolTipObject;
    public Vector3 ToolTipPosition;
    Vector3 StartPos;
    bool hovered;

    void Awake() {
        // A random phase in [0, π/2) keeps buttons from bobbing in lockstep; StartPos is captured
        // once, so while Bob is true any other change to the position is overwritten every frame.
        phase = Random.Range(0, Mathf.PI / 2F);
        StartPos = transform.position;
        renderer.material.mainTexture = Normal;
    }

    void Update() {
        if (Bob) {
            // The sine argument grows by 1/π per second, so one full bob takes 2π² ≈ 19.7 seconds,
            // and the offset swings between -0.3 and +0.3 units around StartPos.
            transform.position = StartPos + amplitude * Vector3.up * Mathf.Sin((Time.time / Mathf.PI) + phase);
        }
        // Whenever the mouse button is up and the button was not hovered since the last Update,
        // the hover look and tooltip are cleared; OnMouseOver runs before Update while hovered.
        if (!Input.GetMouseButton(0) && !hovered) {
            renderer.material.mainTexture = Normal;
            if (ToolTipObject) {
                ToolTipObject.text = string.Empty;
            }
        }
        // Cleared after the check so the next Update sees true only if OnMouseOver ran again in
        // between.
        hovered = false;
    }

    void OnMouseUpAsButton() {
        OnClick();
    }

    void OnMouseOver() {
        hovered = true;
        renderer.material.mainTexture = Hover;
        if (ToolTipObject) {
            ToolTipObject.text = ToolTipText;
            // The tooltip TextMesh is reparented to this button and placed at ToolTipPosition in
            // local space, so one TextMesh assigned to several buttons follows whichever of them
            // is hovered.
            ToolTipObject.transform.parent = transform;
            ToolTipObject.transform.localPosition = ToolTipPosition;
        }
    }

    void OnMouseExit() {
        renderer.material.mainTexture = Normal;
        if (ToolTipObject) {
            ToolTipObject.text = string.Empty;
        }
    }

    /// <summary>
    /// Clears the hover texture and tooltip, then plays the press sound and dispatches on name;
    /// GameObjectToggle overrides this to skip the reset and swap its textures instead.
    /// </summary>
    protected virtual void OnClick() {
        renderer.material.mainTexture = Normal;
        if (ToolTipObject) {
            ToolTipObject.text = string.Empty;
        }
        SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1);
        ClickResponse();
    }

    protected void ClickResponse() {
        // Dispatch is on the GameObject's name, so a renamed object gets no action; names must
        // match the case labels exactly as spelled.
        switch (name) {
            case "PlayButton":
            case "OptionsButton":
            case "MediaButton":
            case "ShopButton":
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    // Every MoveOptions in the scene is told to move away; the argument is true
                    // only for the one on this button itself or on its direct parent, so the
                    // pressed group can be handled differently from the rest.
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "BackButton":
                // Same MoveOptions sweep as the navigation buttons, but the music track is left as
                // it is.
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "SfxButton":
                // Flips the sound controller's active flag and stores it as 1 or 0 under AudioOn
                // in PlayerPrefs, so the choice persists between runs.
                SoundController.instance.active = !SoundController.instance.active;
                PlayerPrefs.SetInt("AudioOn", SoundController.instance.active ? 1 : 0);
                break;
            case "GuideButton":
                // Same pattern for the path guide flag, stored under ShowPath.
                State.showPath = !State.showPath;
                PlayerPrefs.SetInt("ShowPath", State.showPath ? 1 : 0);
                break;
            case "CreditsButton":
                // Entering the Credits GUI state keeps the Credits scroller running; it
                // deactivates itself once the state changes.
                MainMenuGUI.SetGUIState(MainMenuGUI.GUIStateOptions.Credits);
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music Loop", true, 0.8f);
                break;
            case "DeleteButton":
                MainMenuGUI.SetGUIState(MainMenuGUI.GUIStateOptions.Delete);
                break;
            case "MenuButton":
                // Returns to the main menu opened on the level list.
                State.LoadMainMenu(false, MainMenuGUI.GUIStateOptions.Levels);
                break;
            case "RestartButton":
                State.RestartLevel();
                break;
            case "ExitButton":
                // Application.Quit has no effect when running in the editor.
                Application.Quit();
                break;
            case "AchivementsButton":
                // These four buttons only open an external web page; no game state changes.
                Application.OpenURL("http://www.studio.example/");
                break;
            case "FacebookButton":
                Application.OpenURL("http://www.facebook.com/examplestudio");
                break;
            case "MoreAppsButton":
                Application.OpenURL("http://www.desura.com/company/example-studio");
                break;
            case "TwitterButton":
                Application.OpenURL("https://twitter.com/ExampleStudio");
                break;
            case "EnglishButton":
                // Each language button stores the matching entry of State.Languages, indices 0 to
                // 9 in the same order IntroVideo maps system languages, then runs the same music
                // change and MoveOptions sweep as the navigation buttons.
                State.CurrentLanguage = State.Languages[0];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "FrenchButton":
                State.CurrentLanguage = State.Languages[1];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "GremanButton":
                State.CurrentLanguage = State.Languages[2];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "SpanishButton":
                State.CurrentLanguage = State.Languages[3];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "ItalianButton":
                State.CurrentLanguage = State.Languages[4];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "PortugueseButton":
                State.CurrentLanguage = State.Languages[5];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "RussianButton":
                State.CurrentLanguage = State.Languages[6];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "ChineseButton":
                State.CurrentLanguage = State.Languages[7];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "KoreanButton":
                State.CurrentLanguage = State.Languages[8];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
            case "JapaneseButton":
                State.CurrentLanguage = State.Languages[9];
                SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, 0.8f);
                foreach (MoveOptions move in (GameObject.FindObjectsOfType(typeof(MoveOptions)) as MoveOptions[])) {
                    move.MoveAway(move.gameObject == gameObject || move.transform == transform.parent);
                }
                break;
        }
    }
}
