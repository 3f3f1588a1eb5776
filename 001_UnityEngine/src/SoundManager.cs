using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Plays the game's sounds, each on an audio source named after the sound. A source is reused once
/// its clip has stopped, unless it was played with PlaySoundDontFree; such a source stays held until
/// FreeSound. While sound is disabled nothing plays.
/// The sound art is missing, so each sound name gets one blank placeholder clip, made once.
/// </summary>
public static class SoundManager
{
	public static AudioSource LastAudioSource;
	
	private static bool soundEnabled = true;
	private static List<AudioSource> sources = new List<AudioSource>();
	private static List<AudioSource> held = new List<AudioSource>();
	private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	
	
	public static void SetEnabled(bool val)
	{
		soundEnabled = val;
		if(!val)
		{
			foreach(AudioSource src in sources)
			{
				if(src != null)
				{
					src.Stop();
				}
			}
		}
	}
	
	
	// LastAudioSource is null when sound is disabled.
	public static void PlaySound(string name, float pitch = 1f, float delay = 0f)
	{
		LastAudioSource = null;
		if(!soundEnabled)
		{
			return;
		}
		
		// Sources destroyed with their scene are dropped.
		sources.RemoveAll(s => s == null);
		AudioSource src = sources.Find(s => !s.isPlaying && !held.Contains(s));
		if(src == null)
		{
			src = new GameObject().AddComponent<AudioSource>();
			sources.Add(src);
		}
		
		AudioClip clip;
		if(!clips.TryGetValue(name, out clip))
		{
			// One second, mono at 44.1 kHz: about as long as the game's short effects.
			clip = AudioClip.Create(name, 44100, 1, 44100, false);
			clips[name] = clip;
		}
		
		src.gameObject.name = name;
		src.clip = clip;
		src.pitch = pitch;
		src.PlayDelayed(delay);
		LastAudioSource = src;
	}
	
	
	public static void PlaySoundDontFree(string name, float pitch)
	{
		PlaySound(name, pitch);
		if(LastAudioSource != null)
		{
			held.Add(LastAudioSource);
		}
	}
	
	
	public static void FreeSound(AudioSource src)
	{
		src.Stop();
		held.Remove(src);
	}
	
	
	public static void PlayClickSound()
	{
		PlaySound("click", 1f);
	}
}
