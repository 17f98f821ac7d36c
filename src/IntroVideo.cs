/*
 * Shows a sequence of full-height intro images with fades, then loads the next scene in build
 * order. Start picks the language from the saved Language preference, or from the system language
 * when none is saved.
 */
using UnityEngine;

public class IntroVideo : MonoBehaviour {

    Color colour = new Color(0.5f, 0.5f, 0.5f, 0);
    float time;
    public IntroImage[] images;
    public int index = 0;

    // Use this for initialization
    void Start() {
        // The inset is 16:9 and centred: at a height of 720 it is 1280 wide, offset by -640 and
        // -360.
        guiTexture.pixelInset = new Rect(-Screen.height*16f/18f, -Screen.height/2, Screen.height*16f/9f, Screen.height);
        // -1 marks that no language has been saved yet.
        int langIndex = PlayerPrefs.GetInt("Language", -1);
        if (langIndex < 0) {
            switch (Application.systemLanguage) {
                case SystemLanguage.English:
                // default shares the English label, so any unlisted system language maps to index
                // 0; the indices match the order of the language buttons.
                default:
                    langIndex = 0;
                    break;
                case SystemLanguage.French:
                    langIndex = 1;
                    break;
                case SystemLanguage.German:
                    langIndex = 2;
                    break;
                case SystemLanguage.Spanish:
                    langIndex = 3;
                    break;
                case SystemLanguage.Italian:
                    langIndex = 4;
                    break;
                case SystemLanguage.Portuguese:
                    langIndex = 5;
                    break;
                case SystemLanguage.Russian:
                    langIndex = 6;
                    break;
                case SystemLanguage.Chinese:
                    langIndex = 7;
                    break;
                case SystemLanguage.Korean:
                    langIndex = 8;
                    break;
                case SystemLanguage.Japanese:
                    langIndex = 9;
                    break;
            }

        }
        State.CurrentLanguage = State.Languages[langIndex];
    }

    // Update is called once per frame
    void Update() {
        if (index >= images.Length) {
            // After the last image the scene at the next build index is loaded.
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else {
            guiTexture.texture = images[index].image;
            if (time <= images[index].length * 0.1F) {
                // During the first tenth of an image's length alpha rises linearly; with length
                // 10, time 0.5 gives alpha 0.5.
                colour.a = time / (images[index].length * 0.1F);
            }
            else if (time >= images[index].length * 0.9F && time < images[index].length) {
                colour.a = 0.5F - (time - images[index].length * 0.9F) / (images[index].length * 0.1F);
            }
            else if (time >= images[index].length) {
                // The index moves on and time restarts; the new texture is assigned on the next
                // frame.
                time = 0F;
                index++;
            }
            else {
                colour.a = 1;
            }
            guiTexture.color = colour;
        }
        time += Time.deltaTime;
    }

    [System.Serializable]
    public class IntroImage {
        /// <summary>
        /// Each image has a texture and a display length in seconds.
        /// </summary>
        [SerializeField]
        public Texture2D image;
        [SerializeField]
        public float length;
    }
}
