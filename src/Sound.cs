using System.Collections;
using UnityEngine;

/// <summary>
/// Music and sound effects, on the object tagged Sound. The first one survives scene loads; the one
/// of a newly loaded scene hands the scene's music over to it and removes itself at once, so
/// lookups by tag find the survivor.
/// </summary>
public class Sound : MonoBehaviour {

	public enum SoundEnvironment {
		WELLCOME,
		MAPA,
		LEVEL,
		LEVEL2,
		UNCHI,
		UNCHI2,
		FINAL
	}

	public enum Clips {
		LUZ,
		DAMAGE,
		CREDIT,
		DISCOVER
	}

	// Indexed by Clips
	static string[] clipNames = { "Luz", "Damage", "Coin", "Discover" };
	static string baileTrack = "MusicBaile";

	AudioSource ambient;
	AudioSource effects;
	SoundEnvironment environment = SoundEnvironment.WELLCOME;

	/// <summary>
	/// Scenes without LevelSpecifics count as WELLCOME, which shares the map's track, so the menu
	/// music plays on into the map and the tutorials.
	/// </summary>
	void Awake () {
		foreach (Sound other in FindObjectsOfType<Sound>()) {
			if (other != this) {
				other.LevelStart(Utils.SoundEnvironment);
				DestroyImmediate(gameObject);
				return;
			}
		}
		DontDestroyOnLoad(gameObject);
		ambient = gameObject.AddComponent<AudioSource>();
		ambient.loop = true;
		effects = gameObject.AddComponent<AudioSource>();
		LevelStart(Utils.SoundEnvironment);
	}

	public void Play (Clips clip) {
		Play(clipNames[(int)clip]);
	}

	public void Play (string clipName) {
		if (!Config.fxOn) {
			return;
		}
		effects.PlayOneShot(Resources.Load<AudioClip>(clipName));
	}

	/// <summary>
	/// The environment's track plays; a track already playing goes on.
	/// </summary>
	public void LevelStart (SoundEnvironment env) {
		environment = env;
		// A fade still running from the previous scene stops here.
		StopAllCoroutines();
		ambient.volume = 1f;
		if (Config.musicOn) {
			PlayTrack(Track(env));
		}
	}

	public void StopAmbient () {
		StopAllCoroutines();
		ambient.Stop();
	}

	public void PlayAmbient () {
		if (!Config.musicOn) {
			return;
		}
		ambient.volume = 1f;
		PlayTrack(Track(environment));
	}

	/// <summary>
	/// The ambient track fades out over a second, then stops.
	/// </summary>
	public void FadeOut () {
		StopAllCoroutines();
		StartCoroutine(FadeOutC());
	}

	/// <summary>
	/// The level-complete track.
	/// </summary>
	public void PlayBaile () {
		if (!Config.musicOn) {
			return;
		}
		StopAllCoroutines();
		ambient.volume = 1f;
		PlayTrack(baileTrack);
	}

	/// <summary>
	/// The effects sounding now stop; one played after it still sounds.
	/// </summary>
	public void TemporallyDisableEffects () {
		effects.Stop();
	}

	/// <summary>
	/// True when the two environments play different tracks.
	/// </summary>
	public static bool ShouldMakeTrans (SoundEnvironment from, SoundEnvironment to) {
		return !Track(from).Equals(Track(to));
	}

	static string Track (SoundEnvironment env) {
		switch (env) {
		case SoundEnvironment.LEVEL:
			return "MusicLevel";
		case SoundEnvironment.LEVEL2:
			return "MusicLevel2";
		case SoundEnvironment.UNCHI:
			return "MusicBoss";
		case SoundEnvironment.UNCHI2:
			return "MusicBoss2";
		case SoundEnvironment.FINAL:
			return "MusicFinal";
		default:
			// WELLCOME and MAPA share the menu track.
			return "MusicMenu";
		}
	}

	void PlayTrack (string track) {
		if (ambient.isPlaying && ambient.clip != null && ambient.clip.name.Equals(track)) {
			return;
		}
		ambient.clip = Resources.Load<AudioClip>(track);
		ambient.Play();
	}

	IEnumerator FadeOutC () {
		// Unscaled time, so the fade also runs while the game is paused.
		while (ambient.volume > 0f) {
			ambient.volume = Mathf.Max(0f, ambient.volume - Time.unscaledDeltaTime);
			yield return null;
		}
		ambient.Stop();
		ambient.volume = 1f;
	}
}
