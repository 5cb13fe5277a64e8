using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Samples FPS every 0.5 s, keeps a running average across intervals and drops the target to 30 FPS
/// when play stays slow.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    private float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    private Text textMeshFPS;
	private Text textMeshVelocity;
	private Text textMeshZoom;

	/// <summary>
	/// Seeded with one 60 FPS sample so the average is never divided by zero and starts optimistic.
	/// </summary>
	private float acumFps = 60;
	private int ciclesFPS = 1;
	private tk2dCamera cameraScript;
	private int drops = 0;
	private bool safeFpsMode = false;

	private void Awake() {
		Application.targetFrameRate = 60;
		if(Config.DEBUG_FORCE_30_FPS && Config.DEBUG_HUD_FPS) {
			SafeFPSMode();
		}
	}

	void Start ()
    {
        textMeshFPS = GameObject.Find("FPS").GetComponent<Text>();
		textMeshVelocity = GameObject.Find("Velocity").GetComponent<Text>();
		textMeshZoom = GameObject.Find("Zoom").GetComponent<Text>();
        timeleft = updateInterval;
		cameraScript = Camera.main.GetComponent<tk2dCamera>();
		if (Config.DEBUG) {
			transform.Search("LevelName").GetComponent<Text>().text = LevelConfig.GetInternalLevelName();
		}
    }

    void Update ()
    {
        // A paused game (time scale zero) has no frame delta, so it adds no sample.
        if (Time.deltaTime == 0) return;
        timeleft -= Time.deltaTime;
        // deltaTime is scaled by timeScale, so this is the real frame rate at any game speed.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
			textMeshFPS.color = Color.white;
			textMeshVelocity.color = Color.white;

            // Mean of per-frame rates, e.g. frames at 60, 60 and 30 FPS give 50.
            float fps = accum/frames;

			if (Config.DEBUG_HUD_FPS) {
				string format = System.String.Format("{0:F0} FPS",fps);
				textMeshFPS.text = format;
				if (fps < 58) {
					textMeshFPS.color = Color.blue;
				}
				if (fps < 45) {
					textMeshFPS.color = Color.red;
				}

				string format2 = System.String.Format("{0:F0} aFPS", (acumFps/ciclesFPS)) + " D:" + drops;
				textMeshVelocity.text = format2;

				string format3 = System.String.Format("Z: {0:F2}", cameraScript.ZoomFactor);
				textMeshZoom.text = format3;
			}			

			if (fps < 45) {
				drops++;
			}
			acumFps += fps;
			ciclesFPS++;

			// Needs both more than ten slow intervals and a slow running average, so a short hitch
			// alone never triggers it; once set, it is never reverted here.
			if (drops > 10 && (acumFps/ciclesFPS) < 45) {
				SafeFPSMode();
			}

            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

	private void SafeFPSMode() {
		Application.targetFrameRate = 30;
		safeFpsMode = true;
	}

	private void OnDestroy() {
		// Reports only after more than 60 intervals (about 30 s), so short sessions do not skew
		// analytics.
		if (ciclesFPS > 60) {
			float averageFps = acumFps/ciclesFPS;
			string levelName = LevelConfig.GetNiceDescriptiveLevelName();
			if (!levelName.Contains("Undefined")) {
				AnalyticsUtils.AverageFPS(LevelConfig.GetNiceDescriptiveLevelName(), averageFps, safeFpsMode);
			}
		}
		GameData.PersistTempInc();
    }

	public float GetAverageFps() {
		return acumFps/ciclesFPS;
	}
}
