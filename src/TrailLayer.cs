using UnityEngine;

/// <summary>
/// Draws the trail at order -10 in Default, behind most sprites there.
/// </summary>
public class TrailLayer : MonoBehaviour {

    TrailRenderer trail;

    // Use this for initialization
	void Start () {
        trail = transform.GetComponent<TrailRenderer>();
        trail.sortingLayerName = "Default";
        trail.sortingOrder = -10;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
