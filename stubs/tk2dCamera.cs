// Stand-in for the tk2d camera plug-in: only its zoom factor, which the engine's Camera reads for
// its view size.
using UnityEngine;

/// <summary>
/// Zoom of the camera it sits on: above 1 shows less of the world, below 1 more.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1f;
}
