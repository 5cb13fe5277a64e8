/*
 * Game camera that follows an ITargetable, the player by default, and eases the zoom factor held
 * by Utils.CameraScript toward targetZoom. Start picks a base zoom from the screen size and stores
 * it as defaultZoom, then sets the zoom to 3.0 so the view eases in from there. Each frame, Update
 * lerps toward the target, drags the background along outside massive areas and, in ROTATE mode,
 * turns with the player's angle over the planet. Other scripts steer zoom and mode through
 * SetCameraMode, CameraArea and the SetTargetZoom methods, and Flash pulses the background colour.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour
{
    /// <summary>
    /// Follow rate used in Update; several setters overwrite it with the zoom value itself.
    /// </summary>
    public float smooth = 1.1f;
    public float targetZoom;

    private Mode mode;
    private ITargetable target;
    private GameObject background;

    private float defaultZoom;
    private float defaultSmooth;
    /// <summary>
    /// When true, the background is detached from the camera instead of trailing it.
    /// </summary>
    private bool masive = false;
    Transform mainCameraTrans;

    /// <summary>
    /// Zoom chosen through SetTargetZoom or CameraArea; 0 means none, and defaultZoom is used in
    /// its place.
    /// </summary>
    float userDefinedZoom = 0.0f;
    /// <summary>
    /// Set by DetailZoom; while true, Update returns at once and the camera stays still.
    /// </summary>
    bool staticCamera = false;
    /// <summary>
    /// Offset added to the target point, accumulated by MoveCamera and never reset here.
    /// </summary>
    Vector3 targetModifier = Vector3.zero;

    /// <summary>
    /// Zoom saved by CameraArea on entering an area and restored on leaving it.
    /// </summary>
    float auxUserDefinedZoom = 0.0f;

    public void ActivateHudCamera()
    {
        if(Config.LOG){
            Debug.Log("Activate");
        }
        VisualUtils.FadeInUI(Config.FADE_UI_TIME);
    }

    /// <summary>
    /// ROTATE enables planet-relative rotation in Update; the other modes act as zoom caps in
    /// SetCameraMode.
    /// </summary>
    public enum Mode
    {
        NORMAL = 0,
        ROTATE = 1,
        ZOOM_OUT = 2,
        ZOOM_OUT_EXT = 3,
        NORMAL_CLOSE = 4
    }

    void Awake()
    {
        string levelName = Config.ANALYTICS_NICE_LEVEL_NAME ? LevelConfig.GetNiceDescriptiveLevelName() : LevelConfig.GetInternalLevelName();
        AnalyticsUtils.Screen(levelName);
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        VisualUtils.FadeOutUI(0.01f);
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(iTween.Hash("oncomplete", "ActivateHudCamera", "oncompletetarget", gameObject,"amount", 1, "time", 1.5));
        SetTarget(Utils.Player);
        background = GameObject.FindGameObjectWithTag("Background");

        mainCameraTrans = Camera.main.transform;

        Debug.Log("Size:" + Utils.GetScreenSize());

        // Screens larger than 8 keep the current zoom factor. Screens above 6 and up to 8 use 1.1,
        // and smaller ones use 1.45; both of these raise smooth by 10%.
        if (Utils.GetScreenSize() > 8.0f)
        {
            SetDefaults();
        }
        else if (Utils.GetScreenSize() > 6.0f)
        {
            Utils.CameraScript.ZoomFactor = 1.1f;
            smooth = smooth * 1.1f;
            SetDefaults();
        }
        else
        {
            Utils.CameraScript.ZoomFactor = 1.45f;
            smooth = smooth * 1.1f;
            SetDefaults();
        }
    }

    void SetDefaults()
    {
        targetZoom = Utils.CameraScript.ZoomFactor;
        defaultZoom = targetZoom;
        defaultSmooth = smooth;

        // Set after the default is saved, so the view starts at 3.0 and Update eases it back to
        // targetZoom.
        Utils.CameraScript.ZoomFactor = 3.0f;

        GoToTarget();
        Config.TimePlay();
    }

    void Update()
    {
        if (staticCamera){
            return;
        }
        Vector3 point;
        // A missing target throws here, and the catch skips the whole frame.
        try
        {
            point = target.GetTarget() + targetModifier;
        }
        catch
        {
            if (Config.LOG)
            {
                Debug.Log("Catch: There is no target for camera");
            }

            return;
        }

        // Follow speed depends on distance to the player: beyond 15 units it uses 2.0, below 7 it
        // uses 1.4 and otherwise 1.8.
        float velocityFactor = 1.8f;
        if (target.GetType().Equals(typeof(Player)))
        {
            float d = Vector3.Distance(Utils.Player.transform.position.IgnoreZ(), transform.position.IgnoreZ());
            if(d > 15){
                velocityFactor = 2.0f;
            }else if(d < 7){
                velocityFactor = 1.4f;
            }
        }

        // Example: smooth 1.1 × factor 1.8 at 60 fps gives t ≈ 0.033, so the camera closes 3.3% of
        // the gap per frame; z is kept.
        Vector3 destination = Vector3.Lerp(transform.position, new Vector3(point.x, point.y, transform.position.z), smooth * velocityFactor * Time.deltaTime);
        if (!masive)
        {
            // The background is parented to the camera and shifted back by a fifth of this step,
            // so it moves four fifths as far as the camera.
            Vector3 move = (transform.position - destination) / 5.0f;
            if (background != null)
            {
                background.transform.parent = transform;
                background.transform.position += move;
            }
        }
        else if (background != null)
        {
            background.transform.parent = transform.parent;
        }

        if (targetZoom != Utils.CameraScript.ZoomFactor)
        {
            // Closes 0.5 × deltaTime of the zoom gap per frame, under 1% at 60 fps.
            Utils.CameraScript.ZoomFactor = Mathf.Lerp(Utils.CameraScript.ZoomFactor, targetZoom, 0.5f * Time.deltaTime);
        }

        // Rotation runs only while no iTween is active on the main camera; otherwise the else
        // branch just moves it. In ROTATE mode, the camera moves only while the angle gap exceeds
        // 6 degrees or the player has a planet.
        if (mode.Equals(Mode.ROTATE) && iTween.Count(mainCameraTrans.gameObject) < 1)
        {
            if (Utils.PlayerScript.GetPlanet().HasValue)
            {
                Quaternion rot = Quaternion.Euler(0, 0, -10) * Utils.RotationOverPlanet(Utils.PlayerScript.GetPlanet().Value, Utils.Player.transform.position.IgnoreZ());
                if (Quaternion.Angle(mainCameraTrans.rotation, rot) > 6.0f)
                {
                    // Turns more slowly while the player is flying; only the z angle of rot is
                    // applied, with a -10 degree offset.
                    float velocity = Utils.PlayerScript.GetStatus().IsFlying() ? 1.5f : 3.0f;
                    mainCameraTrans.rotation = Quaternion.Slerp(mainCameraTrans.rotation, Quaternion.Euler(0, 0, rot.eulerAngles.z), Time.deltaTime * velocity);
                    transform.position = destination;
                }
            }
        }
        else
        {
            transform.position = destination;
        }
    }

    public void SetTarget(GameObject target)
    {
        SetTarget(target, false);
    }

    public void SetTarget(GameObject target, bool jumpToObject)
    {
        // If the object has no ITargetable, target becomes null and Update skips every frame
        // through its catch.
        this.target = target.GetComponent(typeof(ITargetable)) as ITargetable;
        if (jumpToObject)
        {
            transform.position = this.target.GetTarget();
        }
    }

    public void GoToTarget()
    {
        // Snaps x and y to the target and keeps the camera's own depth.
        transform.position = new Vector3(target.GetTarget().x, target.GetTarget().y, transform.position.z);
    }

    public void CameraArea(bool newToArea)
    {
        if (newToArea)
        {
            
            // Example: with default 1.45 and no user zoom, entering saves 1.45 and caps zoom and
            // smooth at 1.2; leaving restores 1.45 but not smooth.
            auxUserDefinedZoom = (userDefinedZoom == 0.0f) ? defaultZoom : userDefinedZoom;

            if (auxUserDefinedZoom > 1.2f)
            {
                targetZoom = 1.2f;
                userDefinedZoom = 1.2f;
                smooth = 1.2f;
            }
        }
        else
        {
            targetZoom = this.auxUserDefinedZoom;
            userDefinedZoom = this.auxUserDefinedZoom;
        }
    }

    public void SetCameraMode(bool isMasive, Mode cameraMode)
    {
        masive = isMasive;
        this.mode = cameraMode;
        // Outside massive areas, the zoom goes back to the user or default value and smooth takes
        // the same number.
        if (!isMasive)
        {
            targetZoom = (userDefinedZoom == 0.0f) ? defaultZoom : userDefinedZoom;
            smooth = targetZoom;
        }

        // Each mode below lowers targetZoom to its cap only when it is above it: 1.1 for massive
        // NORMAL, 1.0 for ZOOM_OUT, 0.9 for ZOOM_OUT_EXT and 1.25 for NORMAL_CLOSE. For example,
        // ZOOM_OUT turns 1.45 into 1.0 but keeps 0.95.
        if (isMasive && cameraMode.Equals(Mode.NORMAL))
        {
            if (targetZoom <= 1.1f)
            {
                return;
            }
            targetZoom = 1.1f;
            smooth = defaultSmooth;
        }

        if (cameraMode.Equals(Mode.ZOOM_OUT))
        {
            if (targetZoom <= 1.0f)
            {
                return;
            }
            targetZoom = 1.0f;
            smooth = defaultSmooth;
        }

        if (cameraMode.Equals(Mode.ZOOM_OUT_EXT))
        {
            if (targetZoom <= 0.9f)
            {
                return;
            }
            targetZoom = 0.9f;
            smooth = defaultSmooth;
        }

        if (cameraMode.Equals(Mode.NORMAL_CLOSE))
        {
            if (targetZoom <= 1.25f)
            {
                return;
            }
            targetZoom = 1.25f;
            smooth = defaultSmooth;
        }
    }

    public void SetCameraMode(bool isMasive)
    {
        SetCameraMode(isMasive, Mode.NORMAL);
    }

    public void SetTargetZoom(float newZoom, bool instant)
    {
        // When instant is true, the zoom factor jumps at once, so Update has nothing to ease; the
        // value also becomes the user zoom and the smooth rate.
        if (instant)
        {
            Utils.CameraScript.ZoomFactor = newZoom;
        }

        targetZoom = newZoom;
        smooth = newZoom;
        userDefinedZoom = newZoom;
    }

    /// <summary>
    /// Leaves userDefinedZoom untouched, so a later SetCameraMode(false) goes back to the earlier
    /// zoom; it eases at smooth 0.6.
    /// </summary>
    public void SetTargetZoomProgressive(float newZoom)
    {
        targetZoom = newZoom;
        smooth = 0.6f;
    }

    public void SetTargetZoom(float newZoom)
    {
        SetTargetZoom(newZoom, true);
    }

    public void DetailZoom()
    {
        // Toggles between 2.0 and defaultZoom. While at 2.0, the UI is hidden and Update is
        // frozen.
        if (targetZoom.Equals(2.0f))
        {
            SetTargetZoom(defaultZoom, true);
            VisualUtils.FadeInUI(0.01f);
            staticCamera = false;
        }
        else
        {
            SetTargetZoom(2.0f, true);
            VisualUtils.FadeOutUI(0.01f);
            staticCamera = true;
        }
    }

    public void MoveCamera(Vector3 movement)
    {
        targetModifier += movement;
        // Jumps at once, taking z from the target plus offset; Update then keeps that z.
        transform.position = target.GetTarget() + targetModifier;
    }

    public void ZoomIn()
    {
        // Example: a target zoom of 1.45 becomes 1.55, applied instantly and stored as the user
        // zoom.
        SetTargetZoom(targetZoom + 0.1f, true);
    }

    public void ZoomOut()
    {
        SetTargetZoom(targetZoom - 0.1f, true);
    }

    public void Flash()
    {
        // Starts the gradual flash and reports an achievement.
        StartCoroutine(FlashC2());
        GameCenterUtils.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
    }

    /// <summary>
    /// Alternates the tint and white every 0.15 seconds, twice, with no gradual steps.
    /// </summary>
    IEnumerator FlashC()
    {
        Color color;
        Material mat;
        try
        {
            color = (LevelConfig.GetActualLevelInfo().GetWorld() == 1) ? new Color(0.92f, 1.0f, 0.43f) : new Color(0.99f, 0.1f, 0.1f);
            mat = background.transform.FindChild("QuadgroundQuad").gameObject.GetComponent<MeshRenderer>().material;
        }
        catch
        {
            Debug.Log("Fallo obteniendo background para flash");
            yield break;
        }

        mat.SetColor("_Color", color);
        yield return new WaitForSeconds(0.15f);

        mat.SetColor("_Color", Color.white);
        yield return new WaitForSeconds(0.15f);

        mat.SetColor("_Color", color);
        yield return new WaitForSeconds(0.15f);

        mat.SetColor("_Color", Color.white);
    }

    IEnumerator FlashC2()
    {
        Color color2 = Color.white;
        Color color;
        Material mat;
        // If the background or its QuadgroundQuad child is missing, the lookup throws and the
        // flash is skipped. World 1 gets a yellow-green tint and other worlds get red.
        try
        {
            color = (LevelConfig.GetActualLevelInfo().GetWorld() == 1) ? new Color(0.92f, 1.0f, 0.43f) : new Color(0.8f, 0.1f, 0.1f);
            mat = background.transform.FindChild("QuadgroundQuad").gameObject.GetComponent<MeshRenderer>().material;
        }
        catch
        {
            Debug.Log("Fallo obteniendo background para flash");
            yield break;
        }

        int iteraciones = 15;
        int numeroFlashes = 3;
        float flashTime = 0.02f;
        // Each channel moves by (1 − tint)/15 per frame, 15 frames each way, for three pulses; for
        // example, red 0.92 gives a step of about 0.0053.
        float r = ((1.0f-color.r) / iteraciones);
        float g = ((1.0f - color.g) / iteraciones);
        float b = ((1.0f - color.b) / iteraciones);

        for(int j=0;j<numeroFlashes;j++){
            for (int i = 0; i < iteraciones; i++)
            {
                color2 = new Color(color2.r - r, color2.g - g, color2.b - b);
                mat.SetColor("_Color", color2);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(flashTime);

            for (int i = 0; i < iteraciones; i++)
            {
                color2 = new Color(color2.r + r, color2.g + g, color2.b + b);
                mat.SetColor("_Color", color2);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(flashTime);
        }

        // Ends on exact white so that drift from repeated float steps does not remain.
        mat.SetColor("_Color", Color.white);
    }
}
