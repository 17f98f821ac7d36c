/*
 * A button that shows an on/off setting by swapping its Normal and Off textures. Start reads the
 * audio or guide flag and swaps once if it is off; each click runs the base click response and
 * then swaps again, so the shown texture follows the setting.
 */
using UnityEngine;

public class GameObjectToggle : GameObjectButton {
    public enum stateOptions {
        Audio,
        Guide
    }
    public stateOptions StateOption;
    bool Toggled;
    public Texture2D Off;

    void Start() {
        if (StateOption == stateOptions.Audio) {
            Toggled = State.audioOn;
        }
        else if (StateOption == stateOptions.Guide) {
            Toggled = State.ShowPath;
        }
        if (!Toggled) {
            Texture2D temp = Normal;
            Normal = Off;
            Off = temp;
        }
    }

    protected override void OnClick() {
        SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1);
        ClickResponse();
        if (StateOption == stateOptions.Audio) {
            Toggled = State.audioOn;
        }
        else if (StateOption == stateOptions.Guide) {
            Toggled = State.ShowPath;
        }
        Texture2D temp = Normal;
        Normal = Off;
        Off = temp;
    }
}
