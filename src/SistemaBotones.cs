/*
 * Runs the menu's opening. Two side panels start wide apart and, after 8 s, spring together while
 * the central button and name leave, credits are initialized and the close button fades in.
 * Config.animacionBotones records that this has happened, so a return to the menu places
 * everything in its collapsed layout at once. The world lock and star counts are refreshed on
 * start and on collapse.
 */
using UnityEngine;
using UnityEngine.UI;

public class SistemaBotones : MonoBehaviour {

    public GameObject izquierdo;
    public GameObject derecho;
    public GameObject boton;
    public GameObject nombre;
    public GameObject cerrarJuego;
    

    void Start()
    {
	    if (Config.animacionBotones)
	    {
		    boton.SetActive(false);
		    nombre.SetActive(false);
            izquierdo.transform.position = new Vector3(-16f, 3f, 0f);
            derecho.transform.position = new Vector3(16f, 3f, 0f);
	    }
	    else
	    {
            izquierdo.transform.position = new Vector3(-65f, 3f, 0f);
            derecho.transform.position = new Vector3(65f, 3f, 0f);
	    }

        RefrescarMarcadores();

        cerrarJuego = GameObject.Find("Button_OFF");
        if (Config.animacionBotones)
        {
            Invoke("MostrarCerrar", 0.5f);
        }
        // This is always scheduled; ColapsarRetardo skips the collapse if it has already been done
        // by the time it fires.
        Invoke("ColapsarRetardo",8f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Colapsar()
    {
        // DateTime.Parse throws on a string it cannot read. Past the configured time,
        // FabricAnalyticsUtils.AndroidOldVersion is called before the collapse goes on as usual.
        if (Config.SECURITY_EXP_TIME != null && System.DateTime.Now > System.DateTime.Parse(Config.SECURITY_EXP_TIME))
        {
            FabricAnalyticsUtils.AndroidOldVersion();
        }
	    Config.animacionBotones = true;
        Utils.SoundScript.Play("Anillo3");
        iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(-16f, 3f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(16f, 3f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(boton, iTween.Hash("position", new Vector3(0f, 50f, 0f), "time", 0.7, "easetype", iTween.EaseType.spring));
        Invoke("OcultarNombre", 0.1f);
        RefrescarMarcadores();
        GameData.InitCredits();

        Invoke("MostrarCerrar", 1f);
    }

    void ColapsarRetardo()
    {
        if (!Config.animacionBotones)
        {
            Colapsar();
        }
    }

    void RefrescarMarcadores()
    {
        GameObject lock_ = GameObject.Find("lock");
        if (lock_ != null)
        {
            // The lock shows only while world 2 is locked and UNLOCK_ALL_LEVELS is off.
            if (GameData.World2Unlocked() || Config.UNLOCK_ALL_LEVELS)
            {
                lock_.GetComponent<SpriteRenderer>().enabled = false;
            }
            else
            {
                lock_.GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        if (GameObject.Find("TextWorld1")!=null){
            GameObject.Find("TextWorld1").GetComponent<Text>().text = (GameData.GetWorldStars(1)) + "";
        }
        if (GameObject.Find("TextWorld2") != null)
        {
            GameObject.Find("TextWorld2").GetComponent<Text>().text = (GameData.GetWorldStars(2)) + "";
        }
    }


    void OcultarNombre()
    {
        nombre.SetActive(false);
    }

    void MostrarCerrar()
    {
        if (cerrarJuego != null)
        {
            // Alpha snaps to 0 and the colour is set to opaque white, then alpha fades to 1 over
            // 0.5 s before the button is enabled.
            cerrarJuego.GetComponent<Image>().CrossFadeAlpha(0.0f, 0.01f, true);
            cerrarJuego.GetComponent<Image>().color = Color.white;
            cerrarJuego.GetComponent<Image>().CrossFadeAlpha(1f, 0.5f, true);
            cerrarJuego.GetComponent<Button>().interactable = true;
        }        
    }
}
