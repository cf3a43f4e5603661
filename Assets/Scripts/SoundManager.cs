using UnityEngine;

/// <summary>
/// Plays clip number n of its list: once, or looping on its own source, which StopAllRunningSFX stops.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioClip[] clips;

	private AudioSource sfxSource;
	private AudioSource loopSource;

	void Awake () {
		sfxSource = gameObject.AddComponent<AudioSource>();
		loopSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySFXClip(int clip, bool loop, float volume)
	{
		AudioSource source = loop ? loopSource : sfxSource;
		source.clip = clips[clip];
		source.loop = loop;
		source.volume = volume;
		source.Play();
	}

	public void StopAllRunningSFX()
	{
		if (loopSource.isPlaying) {
			loopSource.Stop();
		}
	}
}
