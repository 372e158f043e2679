using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays effects ("Category/Name") and music tracks, each on its own AudioSource. Sounds are found and
/// stopped by the bare name after the last '/'. One-shots are removed when their clip has played; loops
/// (loop -1) play until StopSound. Survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour {

	private List<AudioSource> pEffects = new List<AudioSource>();
	private List<AudioSource> pMusic = new List<AudioSource>();

	private bool pMusicMuted;

	void Awake() {
		Scripts.audioManager = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		CleanUp(pEffects);
		CleanUp(pMusic);
	}

	// Drops sounds that have finished or were destroyed elsewhere.
	void CleanUp(List<AudioSource> aSources) {
		for(int i = aSources.Count - 1; i >= 0; i--) {
			AudioSource tSource = aSources[i];
			if(tSource == null) {
				aSources.RemoveAt(i);
			} else if(!tSource.isPlaying) {
				aSources.RemoveAt(i);
				Destroy(tSource);
			}
		}
	}

	bool EffectsSilent() {
		return !Data.sfx || Data.muteAllSound;
	}

	bool MusicSilent() {
		return pMusicMuted || !Data.music || Data.muteAllSound;
	}

	static string BareName(string aPath) {
		return aPath.Substring(aPath.LastIndexOf('/') + 1);
	}

	AudioSource Play(GameObject aHost, string aPath, float aVolume, int aLoop, bool aMute) {
		AudioSource tSource = aHost.AddComponent<AudioSource>();
		tSource.clip = (AudioClip)Resources.Load(aPath, typeof(AudioClip));
		tSource.volume = aVolume;
		tSource.loop = aLoop < 0;
		tSource.mute = aMute;
		tSource.Play();
		return tSource;
	}

	public AudioSource PlaySFX(string aPath) {
		return PlaySFX(aPath, 1f, 0, gameObject);
	}

	public AudioSource PlaySFX(string aPath, float aVolume) {
		return PlaySFX(aPath, aVolume, 0, gameObject);
	}

	public AudioSource PlaySFX(string aPath, float aVolume, int aLoop) {
		return PlaySFX(aPath, aVolume, aLoop, gameObject);
	}

	// Plays on aHost, which keeps the AudioSource.
	public AudioSource PlaySFX(string aPath, float aVolume, int aLoop, GameObject aHost) {
		bool tMute = EffectsSilent();
		Debug.Log("Audio: play " + aPath + (tMute ? " (muted)" : ""));
		AudioSource tSource = Play(aHost, "Sounds/" + aPath, aVolume, aLoop, tMute);
		pEffects.Add(tSource);
		return tSource;
	}

	// Plays once; other music keeps playing.
	public AudioSource PlayMusic(string aName, float aVolume) {
		return PlayMusic(aName, aVolume, 0);
	}

	public AudioSource PlayMusic(string aName, float aVolume, int aLoop) {
		bool tMute = MusicSilent();
		Debug.Log("Audio: music " + aName + (tMute ? " (muted)" : ""));
		AudioSource tSource = Play(gameObject, "Music/" + aName, aVolume, aLoop, tMute);
		pMusic.Add(tSource);
		return tSource;
	}

	// The first live effect or track with that name, or null.
	public AudioSource GetSound(string aName) {
		string tName = BareName(aName);
		CleanUp(pEffects);
		CleanUp(pMusic);
		foreach(AudioSource tSource in pEffects) {
			if(tSource.clip.name == tName) {
				return tSource;
			}
		}
		foreach(AudioSource tSource in pMusic) {
			if(tSource.clip.name == tName) {
				return tSource;
			}
		}
		return null;
	}

	public void StopSound(string aName) {
		string tName = BareName(aName);
		Stop(pEffects, tName);
		Stop(pMusic, tName);
	}

	public void StopAllSounds() {
		Stop(pEffects, null);
		Stop(pMusic, null);
	}

	// Stops the sounds of that name, or all of them for null.
	void Stop(List<AudioSource> aSources, string aName) {
		for(int i = aSources.Count - 1; i >= 0; i--) {
			AudioSource tSource = aSources[i];
			if(tSource == null) {
				aSources.RemoveAt(i);
			} else if(aName == null || tSource.clip.name == aName) {
				Debug.Log("Audio: stop " + tSource.clip.name);
				tSource.Stop();
				aSources.RemoveAt(i);
				Destroy(tSource);
			}
		}
	}

	// Only the effects playing now (pause, death, retry); later ones play as the options say.
	public void MuteSFX(bool aMute) {
		foreach(AudioSource tSource in pEffects) {
			if(tSource != null) {
				tSource.mute = aMute || EffectsSilent();
			}
		}
	}

	public void MuteMusic(bool aMute) {
		pMusicMuted = aMute;
		foreach(AudioSource tSource in pMusic) {
			if(tSource != null) {
				tSource.mute = MusicSilent();
			}
		}
	}
}
