/*
 * Plays the end-of-level scoring sequence. After a seven-second pause it checks remaining lives,
 * collected stars and elapsed time in turn, and each check that passes lights one star image. It
 * then saves the score, awards one credit, opens the end menu and flags the level as newly
 * completed or improved. Last it reports analytics and achievements. The highlight effects run as
 * coroutines on this object, spaced by short waits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

    private LevelInfo levelInfo;

	// Use this for initialization
	void Start () {
        // Cached up front so the time check later can compare against this level's time limit.
        levelInfo = LevelConfig.GetActualLevelInfo();
        StartCoroutine(DiplayScore());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator DiplayScore() {
		Utils.SoundScript.PlayBaile();
        PlayerHud gameInfo = Utils.PlayerHudScript;
        // Stopping the clock first freezes the time that the clock check and the analytics read
        // later.
        gameInfo.StopTimeCount();

        yield return new WaitForSeconds(7.0f);

		// Counts the passed checks, from 0 to 3, and is the value that is stored and shared.
		int stars = 0;

		Resaltar(1.3f, "Lives");
        // Passes only with more than two lives left.
        if(Utils.PlayerHudScript.GetLives() > 2) {
            Utils.SoundScript.Play(Sound.Clips.LUZ);
            transform.FindChild("Star1").GetComponent<Image>().color = Color.white;
			stars++;
        } else {
            Utils.SoundScript.Play(Sound.Clips.DAMAGE);
        }

		yield return new WaitForSeconds(0.8f);
		Resaltar(1.3f, "Star");
        if(Utils.PlayerHudScript.GetStars() >= Utils.PlayerHudScript.GetTotalStars()) {
            Utils.SoundScript.Play(Sound.Clips.LUZ);
            transform.FindChild("Star2").GetComponent<Image>().color = Color.white;
			stars++;
        } else {
			Utils.SoundScript.Play(Sound.Clips.DAMAGE);
		}

		yield return new WaitForSeconds(0.8f);
		Resaltar(1.2f, "Clock");
        // Passes when the elapsed time is at most the level's limit; for example, finishing in 90
        // against a limit of 120 earns the star.
        if(Utils.PlayerHudScript.GetTime() <= levelInfo.GetTime()) {
            Utils.SoundScript.Play(Sound.Clips.LUZ);
           	transform.FindChild("Star3").GetComponent<Image>().color = Color.white;
			stars++;			
        } else {
			Utils.SoundScript.Play(Sound.Clips.DAMAGE);
		}

		// Read before storing so the comparisons below see the earlier result; a negative value is
		// treated as no earlier completion.
		int previousStars = GameData.GetStars(LevelConfig.GetActualLevelName());
		GameData.StoreStars(LevelConfig.GetActualLevelName(), stars, Utils.PlayerHudScript.GetTime());

        yield return new WaitForSeconds(0.8f);
        IncrementCredits(1,true);
	    yield return new WaitForSeconds(0.2f);
		if (!Config.RECORD_MODE) {
		    Transform endMenu = GameObject.FindGameObjectWithTag(Tag.END_MENU).transform.GetChild(0);
		    endMenu.gameObject.SetActive(true);
			VisualUtils.HideSocial();
		}
		if (previousStars < 0) {
			if (Config.LOG) { Debug.Log("Completed"); }
			Config.levelCompleted = LevelConfig.GetActualLevelName();
		} else if (previousStars < stars) {
			if (Config.LOG) { Debug.Log("Improved"); }
			Config.levelImproved = LevelConfig.GetActualLevelName();
		}

		SocialUtils.SetWinMessage (levelInfo.GetName(), stars);

		if (Config.ANALYTICS) {
			// The percentages are truncated to int: 45 of 120 seconds gives 37.5, which becomes
			// 37.
			int timePercent = (int)(Utils.PlayerHudScript.GetTime()/(float)Utils.PlayerHudScript.GetTotalTime() * 100);
			int starsPercent = (int)(Utils.PlayerHudScript.GetStars()/(float)Utils.PlayerHudScript.GetTotalStars() * 100);
			int livesPercent = (int)((Utils.PlayerHudScript.GetLives()/3f) * 100);
			string levelName = Config.ANALYTICS_NICE_LEVEL_NAME ? LevelConfig.GetNiceDescriptiveLevelName() : LevelConfig.GetInternalLevelName();
			AnalyticsUtils.LevelComplete(levelName, starsPercent, timePercent, livesPercent, stars);
		}

		if (LevelConfig.GetActualLevelName().Equals("Dragon")) {
			GameCenterUtils.ReportAchievement("YOUR_ACHIEVEMENT_ID_JEFE");
		}

		if (LevelConfig.GetActualLevelName().Equals("LevelP1")) {
			GameCenterUtils.ReportAchievement("YOUR_ACHIEVEMENT_ID_RECUPERAR_PLANETA");
		}
    }

    public void IncrementCredits(int number,bool sound) {
		Utils.PlayerHudScript.IncrementCredits(number, sound);
    }

	// Encender luces
	public void Resaltar(float scale, params string[] names) {
		for(int i=0; i < names.Length; i++) {
			GameObject gameObject = GameObject.Find(names[i]);
			if (gameObject != null)
            	StartCoroutine(VisualUtils.ResaltarC(gameObject, scale));
		}
	}
}
