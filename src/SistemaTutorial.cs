/*
 * Slides three tutorial panels in on start and out when tapped, moving each along y with a spring
 * ease while keeping its x.
 */
using UnityEngine;

public class SistemaTutorial : MonoBehaviour {

    public GameObject izquierdo;
    public GameObject centro;
    public GameObject derecho;
    

    void Start()
    {
        Colapsar();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Colapsar()
    {
        // All three panels move to y = 0 after a 0.6 s delay.
        iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(izquierdo.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(derecho.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(centro, iTween.Hash("position", new Vector3(centro.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
    }

    

    void Escape()
    {
        // The side panels leave upward to y = 60 and the centre downward to -60; a later tap
        // starts the same moves again.
        iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(izquierdo.transform.position.x, 60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(derecho.transform.position.x, 60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(centro, iTween.Hash("position", new Vector3(centro.transform.position.x, -60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
    }

    /// <summary>
    /// MobileMouseMap's raycast reaches this, as it does the map nodes.
    /// </summary>
    private void OnTouched()
    {
        Escape();
        
    }
}
