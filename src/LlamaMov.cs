/*
 * Flame effect that grows to full scale over one second, then shrinks toward 0.3 and is destroyed
 * at 1.5 seconds, halfway through the shrink.
 */
using UnityEngine;

public class LlamaMov : MonoBehaviour {


	// Use this for initialization
	void Start () {
        iTween.ScaleTo(gameObject, Vector3.one, 1.0f);
        Invoke("Encoger", 1.0f);
        Invoke("Destruir", 1.5f);
	}

    void Encoger()
    {
        iTween.ScaleTo(gameObject, Vector3.one * 0.3f, 1.0f);
    }

    void Destruir()
    {
        DestroyImmediate(gameObject);
    }
}
