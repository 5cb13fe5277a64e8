/*
 * Holds global settings as mutable static fields and toggles the sound and game-speed state they
 * describe. Music and Fx flip their flags, and Music also starts or stops ambient playback. The
 * speed methods write Unity's Time.timeScale directly; changeTimePlay only chooses which value
 * TimePlay applies next.
 */
using UnityEngine;

public static class Config {

    static private float timeScaleFast = 1.15f;
    static public bool DEBUG = false;
    public static bool PLATFORM_DEBUG = false;
    static public bool LOG = false;
    static public bool LOG_DETAIL = false;
    static public bool ANALYTICS = true;
    static public bool musicOn = true;
    static public bool fxOn = true;
    static public bool UNLOCK_ALL_LEVELS = false;

    static private float timeScalePlay = 1;


    static public string levelImproved = "levelImproved";
    static public string levelCompleted = "levelCompleted";
    static public string nextLevel = "nextLevel";
    static public bool animacionBotones = false;

    //CREDITS
    public static int CREDIT_INITIAL = 5;
    public static int CREDIT_INCREMENT = 3;
    /// <summary>
    /// Seconds added to the moment credits ran out before new credits may be granted;
    /// GameData.GetTimeUntilCredits adds it to the stored timestamp.
    /// </summary>
    public static int CREDIT_RENEW_TIME = 300;
    public static string SECURITY_EXP_TIME = "2016-07-01";
    //FIN CREDITS
    //DEBUG OPTIONS
    public static bool DEBUG_HUD_FPS = false;
    public static bool DEBUG_FORCE_30_FPS = false;
    public static bool RECORD_MODE = false;
    //FIN DEBUG OPTIONS
    //EFFECTS CONTROLLER
    public static bool INVERTIR_DIFICULTAD = true;
    public static float FADE_TIME = 0.8f;
    public static float FADE_UI_TIME = 0.8f;
    //EFFECTS CONTROLLER
    //ANALYTICS
    public static bool ANALYTICS_NICE_LEVEL_NAME = true;
    //FIN ANALYTICS
    //ANDROID
    public static bool ANDROID_VERSION = true;
    public static bool FREE_TO_PLAY = true;
    //FIN ANDROID




    #region GENERAL_CONT
    public static bool Music()
    {

        // Flips the flag and keeps ambient playback in step with it, returning the new state so a
        // caller can show it.
        if (musicOn)
        {
            musicOn = false;
			Utils.SoundScript.StopAmbient();

        }
        else
        {
            musicOn = true;
			Utils.SoundScript.PlayAmbient();

        }
        return musicOn;
    }
    public static bool Fx()
    {

        if (fxOn)
        {
            fxOn = false;
        }
        else
        {
            fxOn = true;
        }
        return fxOn;
    }
    /// <summary>
    /// Steps through sound states: both on turns music off; music off with fx on turns fx off; both
    /// off turns both on. With music on and fx off no branch matches, so nothing changes.
    /// </summary>
    public static void UnifiedSoundB()
    {
        if (musicOn == true && fxOn == true)
        {
            Music();
        }
        else
        {
            if (musicOn == false && fxOn == true)
            {
                Fx();
            }
            else
            {
                if (musicOn == false && fxOn == false)
                {
                    Music();
                    Fx();
                }
            }
        }
    }

    /// <summary>
    /// Applies whichever scale changeTimePlay last selected, 1 or 1.15.
    /// </summary>
    public static void TimePlay()
    {
        Time.timeScale = timeScalePlay;

    }
    public static void TimeNormal()
    {
        Time.timeScale = 1;

    }
    public static void TimePause()
    {
        Time.timeScale = 0;

    }
    #endregion


    public static float getTimePlay()
    {
        return timeScalePlay;
    }

    /// <summary>
    /// Only switches the stored value; Time.timeScale changes on the next TimePlay call. The exact
    /// comparison with 1.0 holds because the field is only ever set to 1 or timeScaleFast.
    /// </summary>
    public static void changeTimePlay()
    {
        if (timeScalePlay == 1.0f)
        {
            timeScalePlay = timeScaleFast;
        }
        else
        {
            timeScalePlay = 1.0f;
        }
    }
}
