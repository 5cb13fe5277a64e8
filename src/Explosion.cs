using UnityEngine;

/// <summary>
/// Removes the effect object after a fixed 8 seconds.
/// </summary>
public class Explosion : MonoBehaviour
{

    void Start()
    {
        Destroy(gameObject, 8);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
