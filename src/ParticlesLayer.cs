/*
 * Moves the particle renderer to the configured sorting layer, Background by default, at order 2.
 */
using UnityEngine;

public class ParticlesLayer : MonoBehaviour {

    public string layer = "Background";

    // Use this for initialization
    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = this.layer;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 2;
    }
}
