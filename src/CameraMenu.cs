/*
 * Menu camera setup that reports the screen to analytics, caps the frame rate at 60, hides the UI,
 * fades the camera in over Config.FADE_TIME and frees unused assets. One second later the UI fades
 * in, but only in the map, final and welcome sound environments.
 */
using UnityEngine;

public class CameraMenu : MonoBehaviour
{

	void Awake(){
		AnalyticsUtils.Screen(LevelConfig.GetInternalLevelName());
        Application.targetFrameRate = 60;
	}
    
	void Start()
    {
        VisualUtils.FadeOutUI(0.01f);
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(iTween.Hash("amount", 1, "time", Config.FADE_TIME));
        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Invoke("ActivateHud", 1.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ActivateHud()
    {
        if (Utils.SoundEnvironment.Equals(Sound.SoundEnvironment.MAPA) || Utils.SoundEnvironment.Equals(Sound.SoundEnvironment.FINAL) || Utils.SoundEnvironment.Equals(Sound.SoundEnvironment.WELLCOME))
        {
            VisualUtils.FadeInUI(Config.FADE_UI_TIME);
        }
    }
}
