/*
 * Stores player progress in PlayerPrefs under keys built from a name plus a suffix: stars per
 * difficulty, best times, visited flags, credits and lifetime counters. Star values use -1 for
 * never completed, so 0 means completed with no stars. Most star reads and writes follow the
 * difficulty currently set in LevelConfig. Changes to stars and counters feed leaderboard and
 * achievement reports through GameCenterUtils. Enemy and light counts live in memory until
 * PersistTempInc saves them.
 */
using UnityEngine;
using System;
public class GameData {

    /// <summary>
    /// Cached [text, probability, link] triple, null until first requested or initialised.
    /// </summary>
    static string[] configurableBanner;

    static string starPrefix = "starsX";

    static string starPrefixEasy = "stars_easy_mode";

    public static string starPrefixBackup = "starsBackup";

    static string timePrefix = "time";

    static string tutorialPrefix = "tutorial";

    static string visitedPrefix = "visited_";

    public static int numberTutorials = 2;

    static string progressBackup = "progress_backup";

    static string credits_key = "credits";

    static string time_out_credits_key = "time_out_of_credits";

    static string numberOfDeaths_key = "numberOfDeaths";

    static string numberOfLights_key = "numberOfLights";

    static string numberOfEnemies_key = "numberOfEnemies";

    static string credit_incremet_param_key = "text_i_prefix_";

    /// <summary>
    /// -1 means not yet loaded; the first increment reads the saved count.
    /// </summary>
    static int tempLigths = -1;
    static int tempEnemies = -1;



    /// <summary>
    /// Suffix for the difficulty currently selected in LevelConfig; EASY has its own key, every
    /// other difficulty shares the normal one.
    /// </summary>
    public static string GetStarPrefixDiff()
    {
        if (LevelConfig.GetDifficulty().Equals(Difficulty.EASY))
        {
            return starPrefixEasy;
        }
        return starPrefix;
    }

    public static string GetStarPrefix(Difficulty difficulty)
    {
        if (difficulty.Equals(Difficulty.EASY))
        {
            return starPrefixEasy;
        }
        return starPrefix;
    }

    /// <summary>
    /// Only an equal or better star count is saved, and the time then only if it beats the stored
    /// one. Totals are compared before and after, so a star achievement fires only on the store
    /// that crosses 10 or 90. The three-star one fires only when a level improves to 3. The score
    /// report and cloud sync run even when nothing was saved.
    /// </summary>
    public static void StoreStars(string levelName, int stars, int time) {
        int oldStars = PlayerPrefs.GetInt(levelName+"_"+GetStarPrefixDiff(), -1);
        if (stars >= oldStars) {
            int oldTotalStars = GetTotalStars();
            PlayerPrefs.SetInt(levelName+"_"+ GetStarPrefixDiff(), stars);
            
            StoreTime(levelName, time);

            int newTotalStars = GetTotalStars();

            if( oldTotalStars < 10 && newTotalStars >= 10) {
                GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_STARS_10");
            }
            if (oldTotalStars < 90 && newTotalStars >= 90) {
                GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_STARS_90");
            }
            if (stars > oldStars && stars == 3) {
                GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_THREE_STARS");
            }
        }
        GameCenterUtils.ReportScore();
        Utils.ICloudSync();
    }

    public static int GetStars(string levelName) {
        int stars = PlayerPrefs.GetInt(levelName+"_" + GetStarPrefixDiff(), -1);
        // In easy mode a level finished only on normal reads as 0, completed with no stars,
        // instead of -1.
        if (stars < 0 && LevelConfig.GetDifficulty().Equals(Difficulty.EASY))
        {
            int aux = PlayerPrefs.GetInt(levelName + "_" + starPrefix, -1);
            if (aux >= 0)
            {
                stars = 0;
            }
        }
        return stars;
    }

    public static void StoreTime(string levelName, int time) {
        int currentTime = GetTime(levelName);
        // -1 means no time yet, and lower times are better.
        if (currentTime == -1 || time < currentTime) {
            PlayerPrefs.SetInt(levelName+"_"+timePrefix, time);
        }
    }

    public static int GetTime(string levelName) {
        return PlayerPrefs.GetInt(levelName+"_" + timePrefix, -1);
    }

    /// <summary>
    /// Resets stars only for the current difficulty; times and the other difficulty's stars stay.
    /// Credits go to 2, which also resets the out-of-credits timestamp.
    /// </summary>
    public static void Clean() {
        foreach (string name in LevelConfig.GetAllLevels()){
            PlayerPrefs.SetInt(name+"_"+ GetStarPrefixDiff(), -1);
        }
        PlayerPrefs.SetInt(tutorialPrefix, 0);
        PlayerPrefs.SetInt(visitedPrefix+ "Intro", -1);
		PlayerPrefs.SetInt ("Intro_"+ GetStarPrefixDiff(), -1);
        SetCredits(2);
    }

    public static int GetTotalStars(Difficulty difficulty) {
        int stars = 0;
        foreach (string name in LevelConfig.GetAllLevels())
        {
            // -1 means not completed
            int value = PlayerPrefs.GetInt(name+"_"+ GetStarPrefix(difficulty), -1);
            // Both -1 and 0 add nothing.
            if (value > 0) {
                stars += value;
            }
        }
        return stars;
    }

    public static int GetTotalStars()
    {
        return GetTotalStars(LevelConfig.GetDifficulty());
    }

    public static int GetWorldStars(int world)
    {
        int stars = 0;
        foreach (string name in LevelConfig.GetAllLevelsWorld(world))
        {
            // -1 means not completed
            int value = PlayerPrefs.GetInt(name+"_"+ GetStarPrefixDiff(), -1);
            if (value > 0)
            {
                stars += value;
            }
        }
        return stars;
    }

    public static int GetCompletedLevels()
    {
        int levels = 0;
        foreach (string name in LevelConfig.GetAllLevels())
        {
            // -1 means not completed
			int value = PlayerPrefs.GetInt(name+"_"+GetStarPrefixDiff(), -1);
            // Unlike the star totals, a 0-star level counts as completed here.
            if (value > -1)
            {
                levels++;
            }
        }
        return levels;
    }

    public static bool isVisited(string name)
    {
        return PlayerPrefs.GetInt(visitedPrefix + name, -1) > 0;
    }

    public static void Visit(string name)
    {
        PlayerPrefs.SetInt(visitedPrefix + name, 1);
    }

	//Planetas
    public static bool World2Unlocked()
    {
        // Finishing LevelP1 or reaching 10 stars in the current difficulty unlocks it.
        return GameData.GetStars("LevelP1") >= 0 || GameData.GetTotalStars() >= 10;
    }

    public static bool World3Unlocked()
    {
        return GameData.GetStars("Dragon") >= 0;
    }

    public static void BackUpProgress()
    {
        // Runs at most once: the flag stays set, so later calls never overwrite the first
        // snapshot, taken with the difficulty active at that time.
        if (PlayerPrefs.GetInt(progressBackup, -1) > 0)
        {
            Debug.Log("Existing Backup");
            return;
        }
        Debug.Log("Create Backup");
        PlayerPrefs.SetInt(progressBackup, 1);
        foreach (string name in LevelConfig.GetAllLevels())
        {
            int currentValue = PlayerPrefs.GetInt(name+"_"+GetStarPrefixDiff(), -1);
            PlayerPrefs.SetInt(name+"_"+starPrefixBackup, currentValue);
        }
    }

    #region CONFIGURABLE_TEXT

    public static string[] GetConfigurableBanner()
    {
        if (configurableBanner == null)
        {
            InitConfigurableBanner();
        }
        return configurableBanner;
    }

    /// <summary>
    /// Rereads PlayerPrefs so text stored by ConfigurableText is picked up; the probability is kept
    /// as a string.
    /// </summary>
    public static void InitConfigurableBanner()
    {
        configurableBanner = new string[] { GetConfigurableText(), GetTextProb().ToString(), GetConfigurableTextLink() };
    }

    static string GetConfigurableText()
    {
        return PlayerPrefs.GetString("configurable_text", string.Empty);
    }

    public static void SetConfigurableText(string text)
    {
        PlayerPrefs.SetString("configurable_text", text);
    }

    static int GetTextProb()
    {
        return PlayerPrefs.GetInt("configurable_text_prob", 0);
    }

    public static void SetTextProb(int prob)
    {
        PlayerPrefs.SetInt("configurable_text_prob", prob);
    }

    static string GetConfigurableTextLink()
    {
        return PlayerPrefs.GetString("configurable_text_link", string.Empty);
    }

    public static void SetConfigurableTextLink(string text)
    {
        PlayerPrefs.SetString("configurable_text_link", text);
    }
    #endregion CONFIGURABLE_TEXT


    #region CREDITS

    /// <summary>
    /// Until a value is saved, the default comes from GetConfCreditsInitial.
    /// </summary>
    public static int GetCredits() {
        return PlayerPrefs.GetInt(credits_key, GetConfCreditsInitial());
    }

    public static void SetCredits(int credits) {
        PlayerPrefs.SetInt(credits_key, credits);
        if (credits > 0) {
            // A positive balance stores DateTime.MinValue, which makes GetTimeUntilCredits return
            // -1.
            PlayerPrefs.SetString(time_out_credits_key, DateTime.MinValue.ToBinary()+"");
        }
    }

    public static void DecrementCredits() {
        PlayerPrefs.SetInt(credits_key, GetCredits()-1);
    }

    public static void OutOfCreditsTime() {
        PlayerPrefs.SetString(time_out_credits_key, DateTime.Now.ToBinary() + "");
    }

    /// <summary>
    /// Throws when nothing or a non-number is stored; GetTimeUntilCredits catches that.
    /// </summary>
    public static long GetOfCreditsTime() {
		return long.Parse(PlayerPrefs.GetString(time_out_credits_key));
    }

    /// <summary>
    /// Seconds left before new credits: stored time minus now plus CREDIT_RENEW_TIME. Running out
    /// 100 s ago gives -100 + 300 = 200, and after 300 s the result turns negative. With
    /// DateTime.MinValue stored, the difference overflows Int32 and the catch returns -1.
    /// </summary>
    public static int GetTimeUntilCredits() {
        try {
            DateTime then = DateTime.FromBinary(GetOfCreditsTime());
            TimeSpan dif = then.Subtract(DateTime.Now);
            int seconds = Convert.ToInt32(dif.TotalSeconds) + Config.CREDIT_RENEW_TIME;
            return seconds;
        }
        catch {
            return -1;
        }
    }

    public static void InitCredits() {
        // Grants credits only when none are left and the wait is over or no valid timestamp
        // exists.
        if (GetCredits() <= 0 && GetTimeUntilCredits() < 0) {
            SetCredits(GetCredits() + GetConfCreditsIncrement());
        }
    }

    public static void DieInc()
    {
        int num = PlayerPrefs.GetInt(numberOfDeaths_key, 0);
        // num is the count before this death, so 9 fires on the 10th and 99 on the 100th.
        if(num == 9) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_DEATHS_10");
        }
        if (num == 99) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_DEATHS_100");
        }
        PlayerPrefs.SetInt(numberOfDeaths_key, num+1);
    }

    public static int GetDeaths() {
        return PlayerPrefs.GetInt(numberOfDeaths_key, 0);
    }

    public static void EnemiesInc() {
        if (tempEnemies == -1) {
            tempEnemies = PlayerPrefs.GetInt(numberOfEnemies_key, 0);
        }
        // Checked before the increment, so 299 fires on the 300th enemy.
        if (tempEnemies == 299) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_ENEMIES_300");
        }
        if (tempEnemies == 999) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_ENEMIES_1000");
        }
        if (tempEnemies == 1999) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_ENEMIES_2000");
        }

        tempEnemies++;
    }

    public static void LightInc() {
        if (tempLigths == -1) {
            tempLigths = PlayerPrefs.GetInt(numberOfLights_key, 0);
        }
        if (tempLigths == 299) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_LIGHTS_300");
        }
        if (tempLigths == 999) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_LIGHTS_1000");
        }
        if (tempLigths == 1999) {
            GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_LIGHTS_2000");
        }
        tempLigths ++;
    }

    /// <summary>
    /// Writes only when the in-memory count is higher, so an unloaded counter (-1) never overwrites
    /// the saved one.
    /// </summary>
    public static void PersistTempInc() {
        if (PlayerPrefs.GetInt(numberOfEnemies_key, 0) < tempEnemies) {
            PlayerPrefs.SetInt(numberOfEnemies_key, tempEnemies);
        }
        if (PlayerPrefs.GetInt(numberOfLights_key, 0) < tempLigths) {
            PlayerPrefs.SetInt(numberOfLights_key, tempLigths);
        }
    }

    public static void SetPrefixIniIncCred(int prefixNum, string text)
    {
        PlayerPrefs.SetString(credit_incremet_param_key+""+prefixNum, text);
    }

    static int GetConfCreditsInitial()
    {
        try {
            // Only the stored string's length is used: "abc" gives 3, one character is raised to
            // 2, seven are capped at 5.
            string aux = PlayerPrefs.GetString(credit_incremet_param_key + "1", string.Empty);
            if (aux.Equals(string.Empty))
            {
                return Config.CREDIT_INITIAL;
            }
            return Mathf.Clamp(aux.Length, 2, 5);
        }
        catch {
            return Config.CREDIT_INITIAL;
        }
    }

    public static int GetConfCreditsIncrement()
    {
        try {
            string aux = PlayerPrefs.GetString(credit_incremet_param_key + "2", string.Empty);
            if (aux.Equals(string.Empty))
            {
                return Config.CREDIT_INCREMENT;
            }
            // Same length rule, clamped to 1..4.
            return Mathf.Clamp(aux.Length, 1, 4);
        }
        catch {
            return Config.CREDIT_INCREMENT;
        }
    }

    #endregion CREDITS

}
