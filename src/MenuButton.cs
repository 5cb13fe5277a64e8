/*
 * Handles taps on menu and pause buttons. The button's configured type picks the action, and
 * afterwards the sprite is recolored to show the toggle it controls. Scene changes follow one
 * pattern: Transition resumes play timing, fades the UI and effects and adds a camera fade. When
 * the fade completes, iTween calls a private loader by name on this object. Pausing the app opens
 * the pause menu, and a sequence of ring taps reveals a hidden object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuButton : SocialUtils {

	public MenuButtonType buttonType;
	/// <summary>
	/// Holds the most recent ring taps, newest on top, which Pascua checks for the hidden sequence.
	/// </summary>
	private Stack<string> pascuas = new Stack<string>();

	public enum MenuButtonType {
		PLAY,
		RELOAD,
		BACK,
		MUSIC,
		FX,
		DEBUG,
		JUAN,
		SECRET,
		SOUND,
		UNLOCK,
		SPEED,
		CREDITOS,
		MUNDO2,
		LEADERBOARD,
		COLAPSAR,
		MENU_MAP1,
		MENU_MAP2,
		DELETE_CLOUD,
		DIFFICULTY,
		TUTORIAL_TO_LEVEL,
		DEBUG_FORCE_30_FPS}

	// Use this for initialization
	void Start () {
		CheckColors();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each case performs one action, then CheckColors runs so toggle buttons show their new state
	/// at once.
	/// </summary>
	void OnTouched() {
		switch (buttonType) {
		case MenuButtonType.PLAY:
			// Hides the parent panel and resumes play timing.
			transform.parent.gameObject.SetActive(false);
			Config.TimePlay();
			break;
		case MenuButtonType.RELOAD:
			Utils.DestroyUtils();
			Config.TimePlay();
			LevelConfig.ReloadLevel();
			break;
		case MenuButtonType.BACK:
			Back();
			break;
		case MenuButtonType.MUSIC:
			Config.Music();
			break;
		case MenuButtonType.FX:
			Config.Fx();
			break;
		// Flips both toggles together, while its color follows only the effects flag.
		case MenuButtonType.SOUND:
			Config.Fx();
			Config.Music();
			break;
		case MenuButtonType.DEBUG:
			Config.DEBUG = (!Config.DEBUG);
			Config.DEBUG_HUD_FPS = !Config.DEBUG_HUD_FPS;
			break;
		case MenuButtonType.JUAN:
			GameObject translation_mode = GameObject.Find("InDevelopment");
			if (translation_mode != null) {
				translation_mode.transform.GetChild(0).gameObject.SetActive(true);
			}
			break;
		case MenuButtonType.SECRET:
			transform.GetChild(0).gameObject.SetActive(true);
			GameObject translation_mode2 = GameObject.Find("InDevelopment");
			if (translation_mode2 != null) {
				translation_mode2.transform.GetChild(0).gameObject.SetActive(true);
			}
			break;
		case MenuButtonType.UNLOCK:
			Utils.SoundScript.Play (Sound.Clips.DISCOVER);
            VisualUtils.CreateExplosion("ExplosionTrianguloAmarillo", transform.position);
            VisualUtils.CreateExplosion("ExplosionCruzAzul", transform.position);
			gameObject.SetActive(false);
			Config.UNLOCK_ALL_LEVELS = true;
			break;
		case MenuButtonType.SPEED:
			Config.changeTimePlay();
			break;
		case MenuButtonType.CREDITOS:
			VisualUtils.HidePannel();
			GoToCreditos();
			break;
		case MenuButtonType.MUNDO2:
			GoToMap2();
			break;
		case MenuButtonType.LEADERBOARD:
			GameCenterUtils.ShowScores();
			break;
		case MenuButtonType.COLAPSAR:
			ColapsarConjuntoBotones();
			break;
		case MenuButtonType.MENU_MAP1:
			VisualUtils.HidePannel();
			TransitionToMenu();
			Utils.SoundScript.Play ("Anillo3");
			// iTween sends the oncomplete message by name to this object once the screen has fully
			// faded, so the private GoToMap runs then.
			iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToMap", "oncompletetarget", gameObject, "amount", 1, "time", Config.FADE_TIME));
			break;
		case MenuButtonType.MENU_MAP2:
			// Needs world two unlocked in the save data or the unlock-all flag set; otherwise the
			// tap does nothing and the colors are not rechecked.
			if (!GameData.World2Unlocked() && !Config.UNLOCK_ALL_LEVELS) {
				return;
			}
			VisualUtils.HidePannel();
			TransitionToMenu();
			Utils.SoundScript.Play ("Anillo3");
			iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToMap2", "oncompletetarget", gameObject, "amount", 1, "time", Config.FADE_TIME));
			break;
		case MenuButtonType.DELETE_CLOUD:
			// Erasing cloud progress needs both debug mode and unlock-all to be on.
			if (Config.DEBUG && Config.UNLOCK_ALL_LEVELS) {
				Utils.SoundScript.Play ("Anillo2");
				Utils.DeleteICloudProgress();
			}
			break;
		case MenuButtonType.DIFFICULTY:
			LevelConfig.ChangeDifficulty();
			break;
		case MenuButtonType.TUTORIAL_TO_LEVEL:
			TutorialToLevel();
			break;
		case MenuButtonType.DEBUG_FORCE_30_FPS:
			Config.DEBUG_FORCE_30_FPS = !Config.DEBUG_FORCE_30_FPS;
			break;
		}

		CheckColors();

	}

	/// <summary>
	/// Off toggles show white at 20% alpha, while debug-style toggles turn red when active.
	/// </summary>
	private void CheckColors() {
		switch (buttonType) {
			case MenuButtonType.MUSIC:
				if(Config.musicOn) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 0.2f);
				}
				break;
			case MenuButtonType.FX:
				if(Config.fxOn) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 0.2f);
				}
				break;
			case MenuButtonType.SOUND:
				if(Config.fxOn) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 0.2f);
				}
				break;
			case MenuButtonType.DEBUG:
				if(Config.DEBUG) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.red;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				}
				break;
			case MenuButtonType.SPEED:
				// Red signals any time setting other than normal speed 1.
				if(Config.getTimePlay() == 1) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = Color.red;
				}
				break;
			case MenuButtonType.DIFFICULTY:
				// Red marks easy difficulty.
				if(LevelConfig.GetDifficulty().Equals(Difficulty.EASY)) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.red;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				}
				break;
			case MenuButtonType.DEBUG_FORCE_30_FPS:
				if(Config.DEBUG_FORCE_30_FPS) {
					gameObject.GetComponent<SpriteRenderer>().color = Color.red;
				} else {
					gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				}
				break;
		}

	}

	public void Play() {
		Transform menu = GameObject.FindGameObjectWithTag("PauseMenu").transform.GetChild(0);
		menu.gameObject.SetActive(false);
		Config.TimePlay();
	}

	public void ReloadAndDecrementC() {
		// Skips the reload while the credits popup is showing.
		bool isCreditsPopupActive = VisualUtils.CreditsPopupCheck();
		if (isCreditsPopupActive) return;
		Reload();
	}

	public void Reload() {
		Transition(true);
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "ReloadLevel", "oncompletetarget", gameObject, "amount", 1, "time", Config.FADE_TIME));
	}

	public void BackAndDecrementC() {
		Back();
	}

	public void Back() {
		// Returns to the current world's map, and any world other than 2 goes to the first map.
		string endFade = "GoToMap";
		if (Utils.GetWorld == 2) {
			endFade = "GoToMap2";
		}
		TransitionToMenu();
		iTween.CameraFadeTo(iTween.Hash("oncomplete", endFade, "oncompletetarget", gameObject, "amount", 1, "time", Config.FADE_TIME));		
	}

	public void GoToWellcome() {
		TransitionToMenu();
		// oncompleteparams passes the scene name to GoToLevel.
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToLevel", "oncompletetarget", gameObject, "oncompleteparams", "Wellcome", "amount", 1, "time", Config.FADE_TIME));
	}

	public void Map2() {
		TransitionToMenu();
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToMap2", "oncompletetarget", gameObject, "amount", 1, "time", Config.FADE_TIME));
	}

	public void GoToCreditos() {
		TransitionToMenu();
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToLevel", "oncompletetarget", gameObject, "oncompleteparams", "Creditos", "amount", 1, "time", Config.FADE_TIME));
	}

	public void TutorialToLevel() {
		Utils.SoundScript.Play ("Anillo2");
		// From the Intro scene it marks the level completed on the first visit, stores a
		// zero-star, zero-time result and loads the map at once without a camera fade. Other
		// tutorials fade out and then load Config.nextLevel.
		if (LevelConfig.GetActualLevelName().Equals("Intro")) {
			if (!GameData.isVisited("Intro")) {
				Config.levelCompleted = "Intro";
			}
			GameData.StoreStars("Intro", 0, 0);
			Transition(false);
			GoToMap();
			return;
		}

		Transition(true);
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToLevel", "oncompletetarget", gameObject, "oncompleteparams", Config.nextLevel, "amount", 1, "time", Config.FADE_TIME));
		
	}

	public void TransitionToMenu() {
		// Unloads unused assets and forces a garbage collection before leaving. Ambient sound
		// fades only when the sound module says the move from the current environment to the map
		// needs a transition.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		bool fadeAmbient = Sound.ShouldMakeTrans(Utils.SoundEnvironment,Sound.SoundEnvironment.MAPA);
		Transition(fadeAmbient);
	}

	public void Transition(bool fadeAmbient) {
		// Resumes play timing first, which undoes any pause, then fades the UI and effects and
		// adds the camera fade that the callers animate.
		Config.TimePlay();
		VisualUtils.FadeOutUI(0.4f);
		Utils.SoundScript.TemporallyDisableEffects();
		iTween.CameraFadeAdd();
		if (fadeAmbient) {
			Utils.SoundScript.FadeOut();
		}
	}

	public void Pause() {
		// Returns without effect unless the scene has both a pause button and a pause menu.
		GameObject pauseButton = GameObject.FindGameObjectWithTag(Tag.PAUSE_BUTTON);
		if (pauseButton == null) {
			return;
		}
		GameObject pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
		if (pauseMenu == null) {
			return;
		}
		Transform menu = pauseMenu.transform.GetChild(0);
		menu.gameObject.SetActive(true);
		Config.TimePause();

	}

	private void GoToMap() {
		Utils.DestroyUtils();
		LevelConfig.LoadLevel("LevelSelectionN");
	}

	private void GoToMap2() {
		Utils.DestroyUtils();
		LevelConfig.LoadLevel("LevelSelectionMundo2");
	}

	private void GoToIntro() {
		// Sets the map as the scene to load after the intro and records the intro as visited
		// before loading it.
		Config.nextLevel = "LevelSelectionN";
		GameData.Visit("Intro");
		LevelConfig.LoadLevel("Intro");
	}

	private void GoToLevel(string level) {
		LevelConfig.LoadLevel(level);
	}

	private void ReloadLevel() {
		LevelConfig.ReloadLevel();
	}

	/// <summary>
	/// Unity calls this with true when the app is backgrounded, so the game opens its pause menu
	/// then.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			Pause();
		}
	}

	/// <summary>
	/// Plays the ring sound for the tapped id and pushes the id after the check. The secret appears
	/// when 3 is tapped and the last four earlier taps were 1,2,1,2, oldest first.
	/// </summary>
	public void Pascua(string id) {
		Utils.SoundScript.Play ("Anillo" + id);
		// The pops run inside the condition and stop at the first mismatch, so even a failed check
		// removes up to four entries. With only 1,2,2 stored, tapping 3 pops nothing because the
		// count is not above three.
		if (id.Equals("3") && pascuas.Count > 3 && pascuas.Pop().Equals("2") && pascuas.Pop().Equals("1") && pascuas.Pop().Equals("2") && pascuas.Pop().Equals("1")) {
			GameObject.Find("Secreto").transform.GetChild(0).gameObject.SetActive(true);
		}
		pascuas.Push(id);
	}

	public void LeaderBoard() {
		GameCenterUtils.ShowScores();
	}

	public void GoToFinal() {
		Transition(true);
		iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToLevel", "oncompletetarget", gameObject, "oncompleteparams", "Final", "amount", 1, "time", Config.FADE_TIME));
	}

	public void ClickOnLink() {
		Debug.Log("Link clicked");
		// Takes the third banner entry as a link and opens it only when it is longer than three
		// characters.
		string url = GameData.GetConfigurableBanner()[2];
		if (!string.IsNullOrEmpty(url) && url.Length > 3) {
			Application.OpenURL(url);
		}
	}

	private void ColapsarConjuntoBotones() {
		// Sends Colapsar to the parent and every object under it, and objects without that method
		// are ignored.
		transform.parent.BroadcastMessage("Colapsar", SendMessageOptions.DontRequireReceiver);
	}

	public void ExitGame() {
		Application.Quit();
	}
}
