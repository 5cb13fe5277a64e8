/*
 * Difficulty button that shows a localised label and highlights itself when its difficulty matches
 * the current one in LevelConfig. A touch changes the global difficulty and broadcasts
 * RefrescarMarcadores under the object named SistemaBotones, so every button there re-runs
 * CheckState. A non-interactive button only displays the current difficulty. A two-state button
 * relabels itself instead of switching sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonDificultad : MonoBehaviour {

    public Difficulty difficulty;
    public bool dosestados = false;
    public bool interactive = true;

	// Use this for initialization
	void Start () {
        GetComponentInChildren<Text>().color = Color.white;
	    if(interactive){
            GetComponentInChildren<Text>().text = DificultadLocalDic.GetDifLocalized(Application.systemLanguage.ToString(), this.difficulty);
        }
        else{
            // A non-interactive button shows the current global difficulty rather than its own
            // field.
            GetComponentInChildren<Text>().text = DificultadLocalDic.GetDifLocalized(Application.systemLanguage.ToString(), LevelConfig.GetDifficulty());
        }
        CheckState();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTouched()
    {
        if (!interactive)
        {
            return;
        }
        // A two-state button calls ChangeDifficulty on every touch; any other button does so only
        // when its difficulty is not already the current one.
        if (dosestados || !difficulty.Equals(LevelConfig.GetDifficulty()))
        {
            LevelConfig.ChangeDifficulty();
            GameObject.Find("SistemaBotones").BroadcastMessage("RefrescarMarcadores", SendMessageOptions.DontRequireReceiver);
        }
        CheckState();
    }

    /// <summary>
    /// Receiver of the broadcast that follows a difficulty change.
    /// </summary>
    void RefrescarMarcadores()
    {
        CheckState();
    }

    void CheckState()
    {
        if (dosestados)
        {
            transform.GetComponentInChildren<Text>().text = DificultadLocalDic.GetDifLocalized(Application.systemLanguage.ToString(), LevelConfig.GetDifficulty());
        }
        else
        {
            // The Disabled child is an overlay that is shown only while this button is not the
            // selected interactive one.
            if (difficulty.Equals(LevelConfig.GetDifficulty()) && interactive)
            {
                GetComponent<SpriteRenderer>().enabled = true;
                GetComponentInChildren<Text>().color = Color.white;
                transform.FindChild("Disabled").GetComponent<SpriteRenderer>().enabled = false;
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponentInChildren<Text>().color = new Color(0.18f, 0.18f, 0.18f, 1.0f);
                transform.FindChild("Disabled").GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
}
