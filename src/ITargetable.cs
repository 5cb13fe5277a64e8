using UnityEngine;

/// <summary>
/// Something the camera can follow.
/// </summary>
public interface ITargetable
{
    Vector3 GetTarget();
}
