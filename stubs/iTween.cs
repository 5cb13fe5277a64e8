// Stand-in for the iTween plug-in: MoveTo, ScaleTo and the camera fade as real tweens over time,
// ending with the "oncomplete" message.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween on its GameObject. It removes itself at the end and sends "oncomplete" to
/// "oncompletetarget" (default: the tweened object) with "oncompleteparams".
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }

    /// <summary>
    /// The screen cover added by CameraFadeAdd: its alpha, 0 clear, 1 covered.
    /// </summary>
    public class CameraFade : MonoBehaviour
    {
        public float alpha;
    }

    const string CAMERA_FADE_NAME = "iTween Camera Fade";

    enum Kind { MOVE, SCALE, FADE }

    Kind kind;
    Hashtable args;
    Vector3 from, to;
    float time, delay, elapsed;
    EaseType easeType;
    bool begun, done;

    /// <summary>
    /// Pairs of key and value; keys match without case.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves the world position to "position".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MOVE, (Vector3)args["position"], args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    /// <summary>
    /// Scales the local scale to "scale".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.SCALE, (Vector3)args["scale"], args);
    }

    /// <summary>
    /// Adds the screen cover, clear, unless the scene already has it.
    /// </summary>
    public static void CameraFadeAdd()
    {
        if (FindCameraFade() == null)
        {
            new GameObject(CAMERA_FADE_NAME).AddComponent<CameraFade>();
        }
    }

    /// <summary>
    /// Tweens the cover's alpha to "amount".
    /// </summary>
    public static void CameraFadeTo(Hashtable args)
    {
        CameraFade fade = RequireCameraFade();
        if (fade == null)
        {
            return;
        }
        Launch(fade.gameObject, Kind.FADE, new Vector3(Convert.ToSingle(args["amount"]), 0f, 0f), args);
    }

    /// <summary>
    /// Sets the cover's alpha to "amount", then tweens it to 0.
    /// </summary>
    public static void CameraFadeFrom(Hashtable args)
    {
        CameraFade fade = RequireCameraFade();
        if (fade == null)
        {
            return;
        }
        fade.alpha = Convert.ToSingle(args["amount"]);
        Launch(fade.gameObject, Kind.FADE, Vector3.zero, args);
    }

    /// <summary>
    /// Tweens running on the object.
    /// </summary>
    public static int Count(GameObject target)
    {
        int count = 0;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.done)
            {
                count++;
            }
        }
        return count;
    }

    static CameraFade FindCameraFade()
    {
        GameObject fade = GameObject.Find(CAMERA_FADE_NAME);
        return fade == null ? null : fade.GetComponent<CameraFade>();
    }

    /// <summary>
    /// The cover, or an error when CameraFadeAdd has not added it.
    /// </summary>
    static CameraFade RequireCameraFade()
    {
        CameraFade fade = FindCameraFade();
        if (fade == null)
        {
            Debug.LogError("iTween: CameraFadeAdd() must come before camera fading");
        }
        return fade;
    }

    static void Launch(GameObject target, Kind kind, Vector3 to, Hashtable args)
    {
        // A new tween of the same kind replaces the running one, as in the plug-in.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind && !old.done)
            {
                old.done = true;
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.to = to;
        tween.args = args;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.easeType = args["easetype"] is EaseType ease ? ease : EaseType.linear;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        // The start value is taken when the delay is over.
        if (!begun)
        {
            begun = true;
            from = Current();
        }
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(from + (to - from) * Ease(t));
        if (t >= 1f)
        {
            Complete();
        }
    }

    /// <summary>
    /// Spring: a damped swing that overshoots the end and settles on it.
    /// </summary>
    float Ease(float t)
    {
        if (easeType == EaseType.spring)
        {
            return 1f - Mathf.Pow(1f - t, 3f) * Mathf.Cos(t * Mathf.PI * 2.5f);
        }
        return t;
    }

    Vector3 Current()
    {
        switch (kind)
        {
        case Kind.MOVE:
            return transform.position;
        case Kind.SCALE:
            return transform.localScale;
        default:
            return new Vector3(GetComponent<CameraFade>().alpha, 0f, 0f);
        }
    }

    void Apply(Vector3 value)
    {
        switch (kind)
        {
        case Kind.MOVE:
            transform.position = value;
            break;
        case Kind.SCALE:
            transform.localScale = value;
            break;
        default:
            GetComponent<CameraFade>().alpha = value.x;
            break;
        }
    }

    void Complete()
    {
        done = true;
        Destroy(this);
        if (!args.ContainsKey("oncomplete"))
        {
            return;
        }
        GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (target == null)
        {
            return;
        }
        // Without "oncompleteparams" the value is null and the method is called without one.
        target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
