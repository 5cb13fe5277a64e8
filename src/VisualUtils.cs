/*
 * Provides visual helpers for scenes: pooled explosions and reusable objects, a blink-then-destroy
 * coroutine, UI fades, the credits popup flow, a random background tint and a scale pulse
 * coroutine. Pools live under two parent objects that are created on first use. Entries are
 * matched by GameObject name, so every new instance is renamed to its Resources path. Explosions
 * are reused once their particles stop playing. Dynamic objects are reused when their
 * DynamicReusable is not in use. Callers must run the IEnumerator methods with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VisualUtils
{
	/// <summary>
	/// Both parents sit at the origin and hold every pooled instance as a direct child.
	/// </summary>
	private static GameObject explosionParent;
	private static GameObject dynamicPoolParent;

	public static IEnumerator BlinkDestroyC(Transform transform) {
		// Four cycles of 0.2 s off and 0.2 s on take 1.6 s before the object is destroyed. The
		// object needs a SpriteRenderer.
		for(int i = 0; i < 4; i++) {
			transform.GetComponent<SpriteRenderer>().enabled = false;
			yield return new WaitForSeconds (0.2F);
			transform.GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds (0.2F);
		}
		GameObject.Destroy(transform.gameObject);
	}

	public static void HidePause() {
		GameObject pauseButton = GameObject.FindGameObjectWithTag (Tag.PAUSE_BUTTON);
		if (pauseButton == null) {
			return;
		}
		pauseButton.SetActive (false);
	}

	public static void PrepopulateDynamic() {
		// Puts one instance of each effect far off-screen at x = -200, so later calls can reuse it
		// instead of loading from Resources. EstrellaFugaz is forced, so a new copy is made even
		// if an idle one exists. PolillaRay has no parent and is not pooled.
		Vector3 position = new Vector3(-200, 0, 0);
		CreateExplosion ("ExplosionCruzRoja", position);
		CreateExplosion ("ExplosionCruzAzul", position);
		CreateExplosion ("ExplosionTrianguloAmarillo", position);
		CreateExplosion ("ExplosionTrianguloAzul", position);
		CreateExplosion ("ExplosionTrianguloRojo", position);
		CreateExplosion ("PropulsorExplosion", position);
		CreateDynamic ("EstrellaFugaz", position, true);

		GameObject.Instantiate (Resources.Load ("PolillaRay"), position, Quaternion.identity);
	}
	
	public static void CreateDynamic(string name, Vector3 position) {
		CreateDynamic (name, position, false);
	}

	public static void CreateDynamic(string name, Vector3 position, bool forzar) {
		if (dynamicPoolParent == null) {
			dynamicPoolParent = new GameObject ();
			dynamicPoolParent.transform.position = Vector3.zero;
			dynamicPoolParent.name = "DynamicPoolParent";
		}
		// Reuses the first child with the same name whose DynamicReusable is not in use: it moves
		// the child and calls Use. Every pooled child must carry DynamicReusable, because the
		// component is dereferenced without a check.
		if (!forzar) {
			foreach (Transform child in dynamicPoolParent.transform) {
				if (child != null && child.name == name
				    && !child.GetComponent<DynamicReusable> ().isInUse) {
					child.position = position;
					child.GetComponent<DynamicReusable> ().Use ();
					return;
				}
			}
		}

        GameObject go = GameObject.Instantiate (Resources.Load (name), position, Quaternion.identity) as GameObject;
        go.transform.position = position;
        // Instantiate appends "(Clone)" to the name, so the name is reset to the Resources path
        // for the lookup above to match.
        go.name = name;
		go.transform.SetParent(dynamicPoolParent.transform);
	}

	public static void CreateExplosion(string name, Vector3 position) {
		CreateExplosion (name, position, Quaternion.identity);
	}

	public static void CreateExplosion(string name, Vector3 position, Quaternion rotation) {
		if (explosionParent == null) {
			explosionParent = new GameObject ();
			explosionParent.transform.position = Vector3.zero;
			explosionParent.name = "ExplosionParent";
		}
		// A child is reused only while its particles are stopped. The object's own ParticleSystem
		// is tried first, then one found through GetComponentInChildren. Only the second path also
		// applies the rotation.
		foreach (Transform child in explosionParent.transform) {
			if (child != null && child.name == name) {
				// Check for partycles
				ParticleSystem particles = child.GetComponent<ParticleSystem>();
				if (particles != null && !particles.isPlaying) {
					child.position =  position;
					particles.Play();
					return;
				}
				// Check for partycles
				particles = child.GetComponentInChildren<ParticleSystem>();
				if (particles != null && !particles.isPlaying) {
					child.position =  position;
					child.rotation = rotation;
					particles.Play();
					return;
				}
			}
		}
		
	    // When no idle copy exists, a new one is added, so each pool grows to the largest number
	    // playing at once.
	    GameObject go = GameObject.Instantiate (Resources.Load (name), position, rotation) as GameObject;
	    go.transform.position = position;
	    go.name = name;
		go.transform.SetParent(explosionParent.transform);
	}

	public static void ChangeBackgroundColor() {
		GameObject backgroundQuad = GameObject.Find ("QuadgroundQuad");
		if (backgroundQuad == null) {
			return;
		}
		Color32 pick = new Color32(255,255,255,255);
		// The integer Range gives 0 to 5. Values 0 to 2 stay white (half the time), 3 and 4 pick
		// the two blues, and 5 picks orange.
		int random = UnityEngine.Random.Range (0, 6);
		if (random > 2) {
			pick = new Color32 (54, 230, 255, 255);
		}
		if (random > 3) {
			pick = new Color32 (73, 210, 255, 255);
		}
		if (random > 4) { 
			pick = new Color32 (255,168,58,255);
		}
		backgroundQuad.GetComponent<Renderer> ().materials [0].color = pick;
	}




	public static void HidePannel() {
		GameObject cameraMenu = GameObject.Find ("CameraMenu");
		if (cameraMenu != null) {
			// DontRequireReceiver avoids an error when no component under CameraMenu has
			// HideConfText.
			cameraMenu.BroadcastMessage ("HideConfText", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void HideSocial() {
		// GameObject.Find only returns active objects, so buttons that are already hidden are
		// skipped.
		GameObject twitter = GameObject.Find ("Twitter");
		if (twitter != null) {
			twitter.SetActive(false);
		}
		
		GameObject facebook = GameObject.Find ("Facebook");
		if (facebook != null) {
			facebook.SetActive(false);
		}
	}

	// false if free to play is inactive or credits is over zero
	public static bool CreditsPopupCheck() {		
		if (!Config.FREE_TO_PLAY) {
			return false;
		}
		// Out of credits: when the wait time has already run out, OutOfCreditsTime is called
		// first. The result is true whether or not the popup is loaded now.
		if (GameData.GetCredits () <= 0) {
			if (GameData.GetTimeUntilCredits () < 0) {
				GameData.OutOfCreditsTime();
			}
			//if there is not an instance already; make sure it doesnt duplicate
			if (GameObject.Find ("TimerToCredits") == null) {
				FadeOutUI(0.3f);
				SceneManager.LoadScene("AdOrWaitPopUp", LoadSceneMode.Additive);
				AnalyticsUtils.AddSuggest();
			}
			return true;
		}
		return false;
	}

	public static void CreditsPopupHide() {
		if (!Config.FREE_TO_PLAY) {
			return;
		}
		// Reverses CreditsPopupCheck when the popup is present, then refreshes the HUD credit
		// count if a HUD exists.
		if (GameObject.Find ("TimerToCredits") != null) {
			FadeInUI(0.3f);
			SceneManager.UnloadScene("AdOrWaitPopUp");
		}
		if (Utils.PlayerHudScript != null) {
			Utils.PlayerHudScript.UpdateCredits ();
		}
	}
	
	private static void CanvasSetEnabled(bool enabed) {
		GameObject canvas = GameObject.FindGameObjectWithTag ("UICanvas");
		if (canvas != null) {
			canvas.GetComponent<Canvas> ().enabled = enabed;
		}
	}
	
	public static void FadeOutUI(float time) {
		GameObject go = GameObject.FindGameObjectWithTag ("UICanvas");
		if (go == null) {
			return;
		}
		// Only Image and Text components are faded, and to alpha 0, while their objects stay
		// enabled. The last argument makes the fade ignore timeScale, so it also runs while the
		// game is paused.
		Graphic[] images = go.GetComponentsInChildren<Image> ();
		foreach (Graphic img in images) {
			img.CrossFadeAlpha (0, time, true);
		}
		Text[] texts = go.GetComponentsInChildren<Text> ();
		foreach (Text text in texts) {
			text.CrossFadeAlpha (0, time, true);
		}
	}
	
	public static void FadeInUI(float time) {
		// In record mode the UI is kept faded everywhere except in menus.
		if (Config.RECORD_MODE && !Utils.IsMenu) {
			return;
		}
		GameObject go = GameObject.FindGameObjectWithTag ("UICanvas");
		if (go == null) {
			return;
		}
		Graphic[] images = go.GetComponentsInChildren<Image> ();
		foreach (Graphic img in images) {
			img.CrossFadeAlpha (1, time, true);
		}
		Text[] texts = go.GetComponentsInChildren<Text> ();
		foreach (Text text in texts) {
			text.CrossFadeAlpha (1, time, true);
		}
	}

	public static void DeactivateCreditIcon() {
		GameObject credit = GameObject.Find ("CreditsImage");
		if (credit != null) {
			credit.SetActive(false);
		}
	}

	public static IEnumerator ResaltarC(GameObject resObject, float scale)
	{
		if (Config.LOG) {
			Debug.Log ("Resalto " + resObject.name);
		}
		float scalex = resObject.GetComponent<RectTransform> ().localScale.x;
		// Grows by 5% per physics step while moving 0.5 down, then shrinks by 5% while moving 0.5
		// up. Example with scale 1.2: four steps reach 1.2155, and four steps back end near 0.99,
		// so the position returns but the scale ends slightly small. A scale of 1 or less does
		// nothing.
		while (resObject.GetComponent<RectTransform> ().localScale.x < scalex * scale) {
			RectTransform rect = resObject.GetComponent<RectTransform>();
			rect.localScale *= 1.05f;
			rect.position = new Vector3(rect.position.x, rect.position.y - 0.5f, rect.position.z);
			yield return new WaitForFixedUpdate();
		}
		while (resObject.GetComponent<RectTransform> ().localScale.x > scalex) {
			RectTransform rect = resObject.GetComponent<RectTransform>();
			rect.localScale *= 0.95f;
			rect.position = new Vector3(rect.position.x, rect.position.y + 0.5f, rect.position.z);
			yield return new WaitForFixedUpdate();
		}
	}

	public static float GetAverageFps() {
		// Any failure, such as no canvas or no HUDFPS, returns 0.
		try {
			GameObject canvas = GameObject.FindGameObjectWithTag ("UICanvas");
			return canvas.GetComponentInChildren<HUDFPS>().GetAverageFps();
		} catch {
		}
		return 0;
	}
}
