/*
 * Starts the zoom factor at 0.6, and half a second later has the camera controller ease toward 1.6
 * with smooth 2.0.
 */
using UnityEngine;
using System.Collections;

public class CameraZoom : MonoBehaviour
{
    void Start()
    {
        Utils.CameraScript.ZoomFactor = 0.6f;
        StartCoroutine(ZoomCouroutine());

    }

    IEnumerator ZoomCouroutine()
    {
        yield return new WaitForSeconds(0.5f);
        Utils.CameraMScript.targetZoom = 1.6f;
        Utils.CameraMScript.smooth = 2.0f;
    }
}
