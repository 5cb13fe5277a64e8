/*
 * Runs the level's heads-up display. It shows collected stars against the target, elapsed time
 * against the level limit, the remaining hearts and, in free-to-play builds, the credit balance.
 * Player.OnHitted removes hearts, and stars, clock start and stop, and credit changes come in
 * through the public methods, whose getters read the results back. In free-to-play builds one
 * credit is spent 2.5 s after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHud : MonoBehaviour
{
    int starCounter;
    int totalCollectables;//Total declarados en el nivel, incluyendo extras
    int targetCollectables;//Total a recoger
    int totalTime;
    float timecount;
    float starttime;
    Text timeCounterText;
    Text starCounterText;
    bool doCount;
    int heartCounter = 3;
    Transform lives;
    Text levelNameText;
    Text creditsText;
    public static bool laiaMode = false;

    void Awake()
    {
        // Phone and tablet layouts both carry this script, and each copy disables itself when the
        // screen size falls on the other side of 6.
        if (Utils.GetScreenSize() < 6)
        {
            if (transform.name.Equals("GameStatusTablet"))
            {
                transform.gameObject.SetActive(false);
                return;
            }
        } else if (transform.name.Equals("GameStatusPhone"))
        {
            transform.gameObject.SetActive(false);
            return;
        }
    }

    void Start()
    {
        // This is unsubscribed in OnDisable so a disabled or destroyed HUD is not called on later
        // hits.
        Player.OnHitted += RemoveHeart;
        lives = transform.Search("Lives");
        
        LevelInfo levelinfo = LevelConfig.GetActualLevelInfo();
        totalTime = levelinfo.GetTime();
        // A star count of 0 falls back to totalCollectables, which includes only AddExistingStar
        // calls made before this Start.
        targetCollectables = levelinfo.GetStars() != 0? levelinfo.GetStars() : totalCollectables;
        starCounterText = transform.Search("StarCounter").GetComponent<Text>();
        Invoke("RefreshCounter", 1f);
        transform.Search("StarCounterTotal").GetComponent<Text>().text = "/ " + targetCollectables;
        timeCounterText = transform.Search("TimeCounter").GetComponent<Text>();
        transform.Search("TimeCounterTotal").GetComponent<Text>().text = "/ " + Utils.FormatTime(totalTime);

        levelNameText = GameObject.Find("LevelNameText").transform.GetComponent <Text>();
        levelNameText.text = levelinfo.GetName();

        Invoke("HideLevelName", 4.5f);

        if (Config.ANALYTICS)
        {
            string niceLevelName = Config.ANALYTICS_NICE_LEVEL_NAME ? LevelConfig.GetNiceDescriptiveLevelName() : LevelConfig.GetInternalLevelName();
            AnalyticsUtils.LevelStart(niceLevelName);
        }
        if (Config.FREE_TO_PLAY)
        {
            creditsText = GameObject.Find("Credits").transform.GetComponent<Text>();
            creditsText.text = "" + GameData.GetCredits();
        }else
        {
            VisualUtils.DeactivateCreditIcon();
        }
        // This runs even outside free-to-play, where DecrementCredits returns at once.
        Invoke("DecrementCredits", 2.5f);
    }

    void Update()
    {
        UpdateTime();
    }
    
    void OnDisable()
    {
        Player.OnHitted -= RemoveHeart;
    }

    void RemoveHeart()
    {
        Utils.SoundScript.Play(Sound.Clips.DAMAGE);
        // The damage sound plays on every hit; laiaMode or an empty heart row skips the loss.
        // Hearts go from Heart3 down, so three hits hide Heart3, Heart2 and Heart1, and the third
        // hit calls Muerte.
        if (laiaMode || heartCounter == 0)
        {
            return;
        }
        lives.FindChild("Heart" + heartCounter).gameObject.SetActive(false);
        heartCounter--;
        
        if (heartCounter < 1)
        {
            Utils.PlayerScript.Muerte();
        }
    }
    
    void ReloadLevel()
    {
        LevelConfig.ReloadLevel();
    }

    void RefreshCounter()
    {
        starCounterText.text = starCounter + "";
    }

    public void AddStar()
    {
        GameData.LightInc();
        starCounter++;
        starCounterText.text = starCounter + "";
    }
    
    public void AddExistingStar()
    {
        totalCollectables++;
    }

    void UpdateTime()
    {
        if (doCount)
        {
            // Elapsed time counts from the last StartTimeCount, and the text is rewritten only
            // when the formatted value changes.
            timecount = Time.time - starttime;
            string newTime = Utils.FormatTime(timecount);
            if (!timeCounterText.text.Equals(newTime))
            {
                timeCounterText.text = newTime;
            }
        }
    }

    public int GetStars()
    {
        return starCounter;
    }

    public int GetTotalStars()
    {
        return targetCollectables;
    }

    public int GetLives()
    {
        return heartCounter;
    }

    public int GetTime()
    {
        // This truncates the float seconds, so 12.9 s reads as 12.
        return (int)timecount;
    }

    public int GetTotalTime()
    {
        return totalTime;
    }

    public void StopTimeCount()
    {
        doCount = false;
    }

    public void StartTimeCount()
    {
        starttime = Time.time;
        doCount = true;
    }

    void HideLevelName()
    {
        levelNameText.CrossFadeAlpha(0, 1f, true);
    }

    public void DecrementCredits()
    {
        // The credit methods return early outside free-to-play, where creditsText is never
        // assigned.
        if (!Config.FREE_TO_PLAY)
        {
            return;
        }
        Utils.SoundScript.Play(Sound.Clips.CREDIT);
        GameData.DecrementCredits();
        creditsText.text = GameData.GetCredits() + "";
        GameObject templo_entrada = GameObject.Find("Templo_entrada");
        if (templo_entrada != null)
        {
            // A credit object appears above the temple entrance when one exists in the scene;
            // IncrementCredits does the same at the exit.
            Instantiate(Resources.Load("Credit"), templo_entrada.transform.position + (Vector3.up * 3.5f), templo_entrada.transform.rotation);
        }
    }

    public void IncrementCredits(int number, bool sound)
    {
        if (!Config.FREE_TO_PLAY)
        {
            return;
        }
        GameObject templo_salida = GameObject.Find("Templo_salida");
        if (templo_salida != null)
        {
            Instantiate(Resources.Load("Credit"), templo_salida.transform.position + (Vector3.up * 3.5f), templo_salida.transform.rotation);
        }

        if (sound)
        {
            Utils.SoundScript.Play(Sound.Clips.CREDIT);
        }
	    GameData.SetCredits(GameData.GetCredits() + number);
        creditsText.text = GameData.GetCredits() + "";
    }

    public void UpdateCredits()
    {
        if (!Config.FREE_TO_PLAY)
        {
            return;
        }
        creditsText.text = GameData.GetCredits() + "";
    }
}
