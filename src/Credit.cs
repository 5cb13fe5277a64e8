using UnityEngine;

/// <summary>
/// Removes the credit object half a second after it appears.
/// </summary>
public class Credit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("Destroy", 0.5f);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void Destroy()
    {
        DestroyImmediate(this.gameObject);
    }
}
