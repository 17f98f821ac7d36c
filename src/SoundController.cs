/*
 * Keeps one persistent audio object that plays one looping music source and several one-shot
 * effect sources. The first instance survives scene loads and later copies destroy themselves.
 * Effects are looked up by clip index or name and placed on an idle non-looping source. Music is
 * switched, paused and resumed through the looping source, with pauseTime carrying the resume
 * position.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
	public AudioClip[] clips;
	public AudioClip[] MusicTracks;
	public AudioSource MusicTrack;

	public static SoundController instance;

	private bool isPaused;
	private float pauseTime;

	void Awake()
	{

		// The AudioOn preference (default 1) decides whether the object starts active, and
		// OnEnable and OnDisable then start or stop the music with it.
		active = PlayerPrefs.GetInt("AudioOn", 1) == 1;
		State.audioOn = active;
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(transform.gameObject);
		}


		// The first looping AudioSource becomes the music source; every other source is free for
		// effects.
		foreach (AudioSource item in transform.GetComponents<AudioSource>()) 
		{
			if(item.loop)
			{
				MusicTrack = item;
				break;
			}
		}
	}

	void OnLevelWasLoaded()
	{
		if(instance == this)
		{
			DontDestroyOnLoad(gameObject);
			MusicTrack.volume =0.8f;
		}
		else
		{
			Destroy(gameObject);
		}
		
		// This also runs on a copy that is about to be destroyed, and it resets the surviving
		// instance's music volume to 0.8.
		instance.MusicVolume(0.8f);
	}

	void OnEnable()
	{
		MusicTrack.Play();
	}

	void OnDisable()
	{
		MusicTrack.Stop();
	}

	public void PlayClip(int Index,float volume =0.7f)
	{
		// A negative index, such as the -1 the name overload returns for an unknown name, plays
		// nothing. If the clip is already playing on any source, it is not restarted. If no
		// non-looping source is idle, it is dropped.
		if(Index >= 0)
		{
			foreach (AudioSource item in transform.GetComponents<AudioSource>()) 
				if(item.clip == clips[Index] && item.isPlaying) return;
			foreach (AudioSource item in transform.GetComponents<AudioSource>()) 
			{
				if(item.clip == clips[Index])
				{
					if(item.isPlaying) break;
				}
				if(!item.isPlaying &&!item.loop)
				{
					if(item.clip != clips[Index])
						item.clip = clips[Index];

					item.volume = volume;
					item.Play();
					break;
				}
			}			
		}



	}

	/// <summary>
	/// Returns the index of the first clip with this name, or -1 when none matches.
	/// </summary>
	public int PlayClip(string Name,float volume =0.7f)
	{

		int index = -1;
		for (int i = 0; i < clips.Length; i++)
		{
			if(clips[i].name == Name)
			{
				index = i;
				break;
			}
		}

		PlayClip(index,volume);

		return index;
	}

	public void PlayTrack(string Name, bool loop =true, float volume = 0.8f)
	{
		// A different name disables the source and clears pauseTime, so the block below replays
		// from the start. If the name is unknown, the current clip is kept.
		if(MusicTrack.clip.name != Name) 
		{
			MusicTrack.enabled = false;
			pauseTime = 0;
			int index = -1;
			for (int i = 0; i < MusicTracks.Length; i++)
			{
				if(MusicTracks[i].name == Name)
				{
					index = i;
					break;
				}
			}
			if(index >=0 && MusicTrack.clip != MusicTracks[index])
			{
				MusicTrack.clip = MusicTracks[index];
			}
		}
		// A paused track resumes here from pauseTime; a new or stopped track starts from the
		// beginning.
		if(!MusicTrack.enabled || isPaused)
		{
			MusicTrack.enabled =true;
			isPaused =false;
			MusicTrack.time = pauseTime;
			pauseTime = 0;
			MusicTrack.loop = loop;

			MusicTrack.Play();
		}
	}
	public void StopTrack()
	{
		// Disabling the source stops it, so the next PlayTrack call restarts it even with the same
		// name.
		MusicTrack.enabled =false;
	}

	public void TogglePauseTrack()
	{
		// The flag flips whatever the source's state is. Pausing stores the playhead in pauseTime
		// so that PlayTrack can resume from there.
		isPaused = !isPaused;
		
		if(MusicTrack.isPlaying)
		{
			pauseTime = MusicTrack.time;
			MusicTrack.Pause();
		}
		else
		{
			MusicTrack.Play();
			pauseTime = 0;
		}
	}

	public void TrackPitch(float pitch)
	{
		MusicTrack.pitch = pitch;
	}

	public float TrackPitch()
	{
		return MusicTrack.pitch;
	}

	public void MusicVolume(float Value)
	{
		MusicTrack.volume = Value;
	}

	public void StopClip(string Name)
	{
		foreach (AudioSource item in GetComponents<AudioSource>()) 
		{
			if(item.clip != null && item.clip.name == Name)
			{
				if(item.isPlaying)
				{
					item.Stop();
					item.clip = null;
					break;
				}
			}
		}	
	}

	public void StopClip(int Index)
	{
		if(Index >= 0)
		{
			foreach (AudioSource item in transform.GetComponents<AudioSource>()) 
			{
				if(item.clip == clips[Index])
				{
					if(item.isPlaying)
					{
						item.Stop();
						item.clip = null;
						break;
					}
				}

			}			
		}
	}

	public void StopAllClips()
	{
		foreach (AudioSource item in GetComponents<AudioSource>()) 
		{
			if(item !=MusicTrack)
			{
				item.clip = null;
				item.Stop();
			}			
		}	
	}


}
