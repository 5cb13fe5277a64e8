/*
 * Sound button that tints its effects and music icons white when the matching Config flag is on
 * and orange when it is off.
 */
using UnityEngine;

public class BotonSonido : MonoBehaviour {

    public GameObject fxObject;
    public GameObject musicObject;

	// Use this for initialization
	void Start () {
        RefreshStatus();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void RefreshStatus()
    {
        if (Config.fxOn)
        {
            fxObject.GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            fxObject.GetComponent<SpriteRenderer>().color = new Color(0.79f, 0.37f, 0.2f);
        }
        if (Config.musicOn)
        {
            musicObject.GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            musicObject.GetComponent<SpriteRenderer>().color = new Color(0.79f, 0.37f, 0.2f);
        }
    }

    void OnTouched()
    {
        // UnifiedSoundB changes the Config flags, so the icons are re-read right after it.
        Config.UnifiedSoundB();
        RefreshStatus();
    }
}
