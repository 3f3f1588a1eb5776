using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Plays the game's sounds, each on an audio source named after the sound. A source is reused once
/// it stops, unless it was played with PlaySoundDontFree; such a source stays held until FreeSound.
/// While sound is disabled nothing plays.
/// </summary>
public static class SoundManager
{
	public static AudioSource LastAudioSource;
	
	private static bool soundEnabled = true;
	private static List<AudioSource> sources = new List<AudioSource>();
	private static List<AudioSource> held = new List<AudioSource>();
	
	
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
		
		src.gameObject.name = name;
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
