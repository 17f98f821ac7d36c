/*
 * Plays a comic by moving one GUITexture's pixel inset from panel to panel, with each panel laid
 * out on a 1024×600 grid and scaled to the screen. Awake picks the music and builds the scale, and
 * Start places the first panel with the picture black. Update fades in for one second, holds each
 * panel for its delay, eases to the next and fades picture and music out on the last. Stop runs at
 * the end, on the skip button or for an unknown level group; it restores music volume and loads
 * the group's first level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ComicPanel {
	
	/// <summary>
	/// Position is in 1024×600 layout units, and delay is the number of seconds the panel is held
	/// before it moves on.
	/// </summary>
	[SerializeField]
	public Rect position;
	
	[SerializeField]
	public float delay;
	
	public bool Visable;
	
	public ComicPanel(Rect Position, float Delay) {
		position = Position;
		delay = Delay;
	}
		
}

public class ComicController : MonoBehaviour {
	
	public int ComicNumber;
	
	public List<ComicPanel> Panels = new List<ComicPanel>();
	
	private float time;
	
	/// <summary>
	/// A pan takes 1/Speed seconds; with Speed 0 that is infinite, so panels before the last never
	/// advance.
	/// </summary>
	public float Speed;
	
	private bool Playing = true;
	
	private int index;
	
	private Color fadeColour;
	
	public GUIStyle skipStyle;
	
	private Rect currentPanelPos;
	private Rect nextPanelPos;
	
	private Matrix4x4 ScreenScale = new Matrix4x4();
	
	private Color skipColour = Color.white;
	
	
	private void Awake() {
		active = (ComicNumber == MainMenuGUI.CurrentLevelGroup);
		// On a 2048×1200 screen, m00 and m11 are both 2.
		ScreenScale.m00 = Screen.width / 1024.0f;
		ScreenScale.m11 = Screen.height / 600.0f;
		ScreenScale.m22 = ScreenScale.m00;
		ScreenScale.m33 = ScreenScale.m11;
		
		switch (MainMenuGUI.CurrentLevelGroup) {
			case 0:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic1", false, 0.8f);
				break;
			
			case 1:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic1", false, 0.8f);
				break;
			
			case 2:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic1", false, 0.8f);
				break;
			
			case 3:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic1", false, 0.8f);
				break;
			
			case 4:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic1", false, 0.8f);
				break;
			
			case 5:
				SoundController.instance.PlayTrack("GB_Audio_Music_Comic6", false, 0.8f);
				break;
				
			default:
				// Any group outside 0–5 skips the comic altogether.
				Stop();
				break;
		}
	}
	
	private void Start() {
		// Panels needs at least one entry, or this throws.
		currentPanelPos = MiscMethods.MatrixMultRect(ScreenScale, Panels[0].position);
		
		if (Panels.Count > 1) {
			nextPanelPos = MiscMethods.MatrixMultRect(ScreenScale, Panels[1].position);
		}
		
		guiTexture.pixelInset = currentPanelPos;
		fadeColour = guiTexture.color;
		// The picture starts black; the fade-ins in Update raise RGB to 0.5.
		fadeColour.r = fadeColour.g = fadeColour.b = 0.0f;
		guiTexture.color = fadeColour;
	}
	
	void Stop() {
		SoundController.instance.StopTrack();
		SoundController.instance.MusicVolume(1.0f);
		Application.LoadLevel(MainMenuGUI.GetLevelData(MainMenuGUI.CurrentLevelGroup, 0).LevelNumber);
		// Update checks this flag, so it stops driving the comic.
		Playing = false;	
	}
	
	private void Update() {
		if (Playing) {
			if (index >= Panels.Count) {
				Stop();
			} else {
				// Alpha pulses between about 0.33 and 0.99, once every 4 seconds.
				skipColour.a = Mathf.Sin(Time.timeSinceLevelLoad * Mathf.PI / 2.0f) / 3.0f + 0.66f;
				
				ComicPanel panel = Panels[index];
				
				// Is last panel??
				if (index == Panels.Count - 1 && time > panel.delay) {
					// For one second after the delay, RGB goes from 0.5 to 0 and volume from 1 to
					// 0; with delay 3 and time 3.5 they are 0.25 and 0.5. Afterwards index passes
					// the end, and Stop runs on the next frame.
					if (time <= panel.delay + 1.0f) {
						fadeColour.r = fadeColour.g = fadeColour.b = (panel.delay - time + 1.0f) * 0.5f;
						SoundController.instance.MusicVolume(panel.delay - time + 1.0f);
						guiTexture.color = fadeColour;
						
					} else {
						index ++;
						
					}
					
				} else if (time > panel.delay + (1.0f / Speed)) {
					index ++;
					currentPanelPos = MiscMethods.MatrixMultRect(ScreenScale, Panels[index].position);
					if (index < Panels.Count - 1) {
						nextPanelPos = MiscMethods.MatrixMultRect(ScreenScale, Panels[index + 1].position);
					}
					time = 0.0f;
					
				} else if (time > panel.delay && index < Panels.Count - 1) {
					guiTexture.pixelInset = RectLerp(currentPanelPos, nextPanelPos, (time - panel.delay) * Speed);
					
				}
				
				// Panel time doesn't run during the first second's fade-in.
				if (Time.timeSinceLevelLoad <= 1.0f) {
					fadeColour.r = fadeColour.g = fadeColour.b = Time.timeSinceLevelLoad * 0.5f;
					guiTexture.color = fadeColour;
					
				} else {
					time += Time.deltaTime;
				}
			}
		}
	}
	
	void OnGUI() {
		// The button is a square with sides of 6.75% of screen width, its left edge at 90% of
		// width and its bottom at 96% of height; at 1024 wide the side is about 69 px.
		Rect SkipButton = new Rect(Screen.width * 0.9f, Screen.height * 0.96f - Screen.width * 0.0675f, Screen.width * 0.0675f, Screen.width * 0.0675f);
		// While hovered, GUI.color stays white, so the button shows fully opaque.
		if (!SkipButton.Contains(Event.current.mousePosition))
			GUI.color = skipColour;
		
		if (GUI.Button(SkipButton, string.Empty, skipStyle)) {
			Stop();
		}
		
		GUI.color = Color.white;
	}
	
	Rect RectLerp(Rect Start, Rect End, float Value) {
		Rect newRect = new Rect();
		// This is a cosine ease: an input of 0.25 gives about 0.15, 0.5 gives 0.5 and 1 gives 1.
		Value = 0.5f - Mathf.Cos(Value * Mathf.PI) / 2.0f;
		newRect.x = (1.0f - Value) * Start.x + Value * End.x;
		newRect.y = (1.0f - Value) * Start.y + Value * End.y;
		newRect.width = (1.0f - Value) * Start.width + Value * End.width;
		newRect.height = (1.0f - Value) * Start.height + Value * End.height;
		
		return newRect;
	}
	
}
