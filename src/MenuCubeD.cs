/*
 * Draws one node of a level map and spreads decoration across the map. The node flagged isFirst
 * colours itself, fills in its star count, draws dotted paths to each node in next and calls
 * Decorate on them, so the map fills in one link at a time. After a level was just completed or
 * improved, the stars and paths are replayed with delays and sounds. Touching a playable node
 * fades out and loads its level or tutorial.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class MenuCubeD : MonoBehaviour
{
    /// <summary>
    /// Delay before each star's sound and between the animated paths to each next node, in seconds.
    /// </summary>
    private const float tiempoEntreAnillos = 0.55f;
    private const float tiempoEntrePuntos = 0.15f;

    public string levelName;
    public bool showTutorial;
    public string tutorialIndex;
    private int stars;
    public bool isFirst;
	public bool isWorld2;
    private bool playable;
    private bool decorated;
    /// <summary>
    /// Suffixes of sibling nodes; each is looked up under the same parent as "MenuCubeD" + entry.
    /// </summary>
    public string[] next;
    /// <summary>
    /// True when this node's level was just completed or improved; it turns on the delayed, sounded
    /// replay in BuidDot.
    /// </summary>
    private bool anillosT;
    private bool justCompleted;
    private bool justImproved;
    private bool completed;
    private Color whiteColor;
    private Color transColor;
    private Text starText;

    private void Start()
    {
        if (levelName.Equals("BonusR") || levelName.Equals("ExpFire"))
        {
            gameObject.SetActive(false);
            return;
        }

        Color col = transform.GetComponent<SpriteRenderer>().color;
        whiteColor = new Color(col.r, col.g, col.b, 1);
        transColor = new Color(col.r, col.g, col.b, 0.8f);

        // The level-end flags are cleared once read, so only the matching node reacts, and only on
        // the first map load after that level ends.
        if (Config.levelCompleted != null && Config.levelCompleted.Equals(levelName))
        {
            Debug.Log("Just completed");
            justCompleted = true;
            Config.levelCompleted = null;
        }
        if (Config.levelImproved != null && Config.levelImproved.Equals(levelName))
        {
            Debug.Log("Just imp");
            justImproved = true;
            Config.levelImproved = null;
        }

        // A star count of 0 or more counts as completed; -1 is the value BuidDot treats as never
        // completed.
        this.completed = GameData.GetStars(levelName) >= 0;
        this.anillosT = justCompleted || justImproved;

        if (isFirst)
        {
            // Only the first node starts decoration; every other node is decorated when a
            // neighbour's BuildPath reaches it.
            Invoke("Decorate", 0.2f);
            SetTotalScore();
        }
        if (Config.UNLOCK_ALL_LEVELS)
        {
            playable = true;
        }

        if (GameData.World3Unlocked())
        {
            GameObject mundo3 = GameObject.Find("Mundo3");
            if (mundo3 != null)
            {
                mundo3.GetComponent<Image>().enabled = true;
            }
        }

        starText = GetComponentInChildren<Text>();

    }

    public void Decorate()
    {
        Decorate(true);
    }

    /// <summary>
    /// The isEnabled argument can only turn playable on, never off. The early return stops a repeat
    /// chain through a node that was already decorated, unless this call makes it playable.
    /// </summary>
    public void Decorate(bool isEnabled)
    {
        // This is read before playable changes, so the early-return test sees the state on entry.
        // For example, a node first decorated with false is rebuilt when a second neighbour calls
        // it with true.
        bool wasPlayable = playable;
        if (!playable)
        {
            playable = isEnabled;
        }

        if (decorated && (wasPlayable || !isEnabled))
        {
            return;
        }
        decorated = true;
        StartCoroutine(BuidDot());
    }
    
    public void Unlock()
    {
        // This marks the node decorated without starting BuidDot, so a later Decorate(true)
        // returns at once and its paths are not drawn.
        decorated = true;
        playable = true;
        transform.GetComponent<SpriteRenderer>().color = whiteColor;
    }

    IEnumerator BuidDot()
    {

        stars = GameData.GetStars(levelName);

        if (playable)
        {
            transform.GetComponent<SpriteRenderer>().color = whiteColor;
        }
        // The plain paths start at once, and each decorates its neighbour when it finishes; the
        // animated paths come at the end.
        foreach (string name in next)
        {
            StartCoroutine(BuildPath(name, false));
		}
        // In the replay the stars appear one by one. With 2 stars the text reads "1" at 1.05 s and
        // "2" at 0.5 + 0.55 + 0.55 = 1.6 s.
        if (anillosT)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (stars > 0)
        {
            if (anillosT)
            {
                yield return new WaitForSeconds(tiempoEntreAnillos);
                SoundScript.Play("Anillo1");
            }
            string name = "estrella1";
            if (isWorld2)
            {
                name += "-2";
            }
            starText.text = "1";
        }
        if (stars > 1)
        {
            if (anillosT)
            {
                yield return new WaitForSeconds(tiempoEntreAnillos);
                SoundScript.Play("Anillo2");
            }
            string name = "estrella2";
            if (isWorld2)
            {
                name += "-2";
            }
            starText.text = "2";
        }
        if (stars > 2)
        {
            if (anillosT)
            {
                yield return new WaitForSeconds(tiempoEntreAnillos);
                SoundScript.Play("Anillo3");
            }
            string name = "estrella3";
            if (isWorld2)
            {
                name += "-2";
            }
            starText.text = "3";
        }

        // A playable level that was never completed keeps blinking.
        if (playable && stars == -1)
        {
            StartCoroutine(Blink());
        }

        if (anillosT)
        {
            // The animated paths are drawn over the plain ones, one neighbour every 0.55 s, and
            // they do not decorate the neighbour again.
            foreach (string name in next)
            {
                yield return new WaitForSeconds(tiempoEntreAnillos);
                StartCoroutine(BuildPath(name, true));
            }
        }
    }

    IEnumerator BuildPath(string name, bool enabledP)
    {
        float distanceMarginMod = 5.4100003f;

        stars = GameData.GetStars(levelName);

        Transform nextCube = transform.parent.Find("MenuCubeD" + name);
        // A missing or inactive neighbour, such as the BonusR and ExpFire nodes that Start hides,
        // gets no path and is not decorated.
        if (nextCube == null || !nextCube.gameObject.active)
        {
            yield break;
        }

        Vector3 direccion = nextCube.position - transform.position;

        Vector3 increment = direccion.normalized * 2.7f;
        // Dots run from 2.7 units out to about 2.71 units short of the neighbour, giving numDots +
        // 1 dots. At distance 10, numDots is floor(4.59 / 1.5) = 3 and the spacing is 1.53, so
        // dots fall at 2.7, 4.23, 5.76 and 7.29.
        int numDots = Mathf.FloorToInt((direccion.magnitude - distanceMarginMod) / 1.5f);
        float incrementAcu = (direccion.magnitude - distanceMarginMod) / numDots;

        int puntoExt = 0;
        while (increment.magnitude < direccion.magnitude - 2.7f)
        {
            if (justCompleted && enabledP)
            {
                yield return new WaitForSeconds(tiempoEntrePuntos);
            }
            // For a just-completed level the plain pass draws disabled dots and only the animated
            // pass draws enabled ones, so the path lights up dot by dot.
            string prefabName = completed && (!justCompleted || enabledP) ? "RutaEnabled" : "RutaDisabled";
            if (justCompleted && enabledP)
            {
                // This cycles the dot sounds from Punto1 to Punto8 and back to Punto1.
                puntoExt = puntoExt > 7 ? 1 : puntoExt + 1;
                SoundScript.Play("Punto" + puntoExt);
            }
            Instantiate(Resources.Load(prefabName), transform.position + increment, Quaternion.identity);
            increment += direccion.normalized * incrementAcu;
        }
        // Only the plain pass spreads decoration. The neighbour becomes playable only if this
        // level's star count is not -1.
        if (!enabledP)
        {
            nextCube.GetComponent<MenuCubeD>().Decorate(stars != -1);
        }
    }

    IEnumerator Blink()
    {
        // The sprite flashes between 80% and full alpha every 0.4 s for as long as the component
        // stays enabled.
        while (enabled)
        {
            transform.GetComponent<SpriteRenderer>().color = transColor;
            yield return new WaitForSeconds(0.4f);
            transform.GetComponent<SpriteRenderer>().color = whiteColor;
            yield return new WaitForSeconds(0.4f);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// MobileMouseMap's raycast reaches this through SendMessage; nodes that are not playable
    /// ignore it.
    /// </summary>
    private void OnTouched()
    {
        if (playable)
        {

            if (VisualUtils.CreditsPopupCheck())
            {
                return;
            }

            // Music keeps playing into tutorials and the Intro level.
            if (!showTutorial && !levelName.Equals("Intro"))
            {
                SoundScript.FadeOut();
            }
            VisualUtils.FadeOutUI(0.4f);
            iTween.CameraFadeAdd();
            // When the camera fade ends it calls GoToLevel on this object, with levelName as the
            // argument.
            iTween.CameraFadeTo(iTween.Hash("oncomplete", "GoToLevel", "oncompletetarget",
                    gameObject, "oncompleteparams", levelName, "amount", 1, "time", Config.FADE_TIME));
        }
    }

    private void GoToLevel(string levelName)
    {
        if (showTutorial)
        {
            Config.nextLevel = levelName;
            // An unset or empty tutorialIndex falls back to Tutorial1; the real level name is kept
            // in Config.nextLevel.
            string index = (tutorialIndex == null || tutorialIndex.Equals(string.Empty)) ? "1" : tutorialIndex;
            LevelConfig.LoadLevel("Tutorial"+index);
        }
        else
        {
            LevelConfig.LoadLevel(levelName);
        }
    }

    private void IncrementTotalScore()
    {
    }

    private void SetTotalScore()
    {
    }
}
