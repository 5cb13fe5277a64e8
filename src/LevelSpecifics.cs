/*
 * Runs per-scene setup from inspector flags. On start it tells the sound system which environment
 * the level uses. In the two LEVEL environments it prepares dynamic visuals. In the two UNCHI
 * environments it runs a scripted intro that shows the boss, returns the camera to the player and
 * holds a door animation. Other flags delay a zoom cap or a camera mode switch, or turn off
 * particles on named objects.
 */
using UnityEngine;
using System.Collections;

public class LevelSpecifics : MonoBehaviour {

	public bool forceZoom11 = false;
	public bool startInMasive = false;
	public bool desactivaParticulas = false;
	public Sound.SoundEnvironment environment = Sound.SoundEnvironment.LEVEL;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		Utils.SoundScript.LevelStart(environment);
		if (environment.Equals(Sound.SoundEnvironment.LEVEL) || environment.Equals(Sound.SoundEnvironment.LEVEL2)) {
			VisualUtils.PrepopulateDynamic();
		}
		if (environment.Equals(Sound.SoundEnvironment.UNCHI) || environment.Equals(Sound.SoundEnvironment.UNCHI2)) {
			Utils.PlayerScript.SetPerdidoEnEspacioTime(2);
			StartCoroutine(PezEspecifics());
			StartCoroutine(Puerta());
		}
		if (forceZoom11) {
			// Invoke calls by method name, so renaming ChangeZoom11 or StartInMasive silently
			// stops these delayed calls.
			Invoke("ChangeZoom11", 2f);
		}
		if (startInMasive) {
			Invoke("StartInMasive", 0.5f);
		}
		if (desactivaParticulas) {
			DesactivaParticulas();
		}
	}

	private void StartInMasive() {
		Utils.CameraMScript.SetCameraMode(true);
	}

	private void ChangeZoom11() {
		// Only lowers the zoom: a target of 1.5 becomes 1.2, while 0.8 is left alone.
		if (Utils.CameraMScript.targetZoom > 1.2f) {
			Utils.CameraMScript.SetTargetZoom(1.2f, false);
		}
	}

	private IEnumerator PezEspecifics() {
		yield return new WaitForSeconds(0.1f);
		Utils.CameraMScript.SetTargetZoom(0.6f, true);
		Utils.CameraMScript.SetTarget(GameObject.FindGameObjectWithTag("Boss"), true);
		yield return new WaitForSeconds(6f);
		Utils.CameraMScript.SetTargetZoom(0.6f, false);
		yield return new WaitForSeconds(1f);
		Utils.CameraMScript.SetTarget(GameObject.FindGameObjectWithTag(Tag.PLAYER));
		yield return new WaitForSeconds(3f);
		// Small screens end on a wider 1.2 zoom than the 1.0 used elsewhere.
		float pezZoom = Utils.IsSmallScreen() ? 1.2f : 1f;
		Utils.CameraMScript.SetTargetZoom(pezZoom, false);
	}

	private IEnumerator Puerta() {
		Animator puertaAnimator = GameObject.Find("Templo_entrada").GetComponent<Animator>();
		// Nearly stalls the door for four seconds while the camera shows the boss.
		puertaAnimator.speed = 0.01f;
		yield return new WaitForSeconds(4f);
		puertaAnimator.speed = 1f;
	}

	private void DesactivaParticulas() {
		GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
			foreach(GameObject aux in objects) {
				if (aux.name.Equals("Llama") || aux.name.Equals("Spikes")) {
					ParticleSystem system = aux.GetComponentInChildren<ParticleSystem>();
					if (system != null) {
						system.gameObject.SetActive(false);
					}
				}
			}
	}
}
