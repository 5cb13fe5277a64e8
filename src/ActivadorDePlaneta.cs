/*
 * Four seconds after starting, finds the object tagged as the planet and broadcasts
 * PlayerLandedInPlanet, with 5.0, and then PlayerInAtm through its hierarchy.
 */
using UnityEngine;

public class ActivadorDePlaneta : MonoBehaviour {

	void Start () {
        Invoke("Liarla", 4.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Liarla()
    {
        GameObject planet = GameObject.FindGameObjectWithTag(Tag.PLANET);
        planet.BroadcastMessage("PlayerLandedInPlanet", 5.0f, SendMessageOptions.DontRequireReceiver);
        planet.BroadcastMessage("PlayerInAtm", SendMessageOptions.DontRequireReceiver);
    }
}
