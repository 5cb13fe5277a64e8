/*
 * Gives any script static access to shared scene objects (player, camera components, HUD, sound,
 * cloud helper), level queries and planet-relative geometry. Each reference is searched for on its
 * first read and then kept in a static field, so later reads cost nothing. The cache lasts until
 * DestroyUtils clears it. Unity's overloaded null check makes a destroyed object read as null,
 * which triggers a new search. Level queries are not cached: they read the LevelSpecifics object
 * each time. The geometry helpers compare distances from a planet centre, after IgnoreZ, to decide
 * which object is further out.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
//Static class for hierarchy-independent calls to some logic methods
public class Utils
{
	static GameObject player = null;
	static Player playerScript = null;
	static CameraMovement cameraMScript = null;
	static tk2dCamera cameraScript = null;
	static PlayerHud playerHudScript = null;
	static Sound soundScript = null;
	static iCloudUtils iCloudUtilsScript = null;

	/// <summary>
	/// Nulls every cached reference, so each property below searches the scene again on its next
	/// read.
	/// </summary>
	public static void DestroyUtils () {
		player = null;
		playerScript = null;
		cameraMScript = null;
		cameraScript = null;
		playerHudScript = null;
		soundScript = null;
		iCloudUtilsScript = null;
	}

	public static GameObject Player {
		get {
			if (player == null) {
				if (Config.LOG) {
					Debug.Log ("Init Player");
				}
				player = GameObject.FindGameObjectWithTag (Tag.PLAYER);
			}
			// Falls back to the PLAYER_HEAD tag when nothing carries PLAYER. If neither is found,
			// null is returned and both searches run again on the next read.
			if (player == null) {
				if (Config.LOG) {
					Debug.Log ("Init Player with head");
				}
				player = GameObject.FindGameObjectWithTag (Tag.PLAYER_HEAD);
			}
			return player;
		}
	}
	public static Player PlayerScript {
		get {
			if (playerScript == null) {
				if (Config.LOG) {
					Debug.Log ("Init PlayerScript");
				}
				// Goes through the Player property, so it gets the head fallback. With no player
				// object found, this call throws.
				playerScript = Player.GetComponent<Player> ();
			}
			return playerScript;
		}
	}
	public static CameraMovement CameraMScript {
		get {
			if (cameraMScript == null) {
				if (Config.LOG) {
					Debug.Log ("Init CameraMScript");
				}
				// The component is looked up on the parent of the main camera, not on the camera
				// itself, so that parent must hold CameraMovement.
				cameraMScript = Camera.main.transform.parent.GetComponent<CameraMovement> ();
			}
			return cameraMScript;
		}
	}
	public static tk2dCamera CameraScript {
		get {
			if (cameraScript == null) {
				if (Config.LOG) {
					Debug.Log ("Init CameraScript");
				}
				cameraScript = Camera.main.GetComponent<tk2dCamera> ();
			}
			return cameraScript;
		}
	}
	public static PlayerHud PlayerHudScript {
		get {
			// Any exception during the lookup, such as no object tagged "GameStatus", is swallowed
			// and null is returned. Callers therefore null-check it, as
			// VisualUtils.CreditsPopupHide does.
			try {
				if (playerHudScript == null) {
					if (Config.LOG) {
						Debug.Log ("Init PlayerHudScript");
					}
					playerHudScript = GameObject.FindGameObjectWithTag ("GameStatus").GetComponent<PlayerHud> ();
				}
				return playerHudScript;
			} catch {
				return null;
			}
		}
	}
	public static Sound SoundScript {
		get {
			if (soundScript == null) {
				if (Config.LOG) {
					Debug.Log ("Init SoundScript");
				}
				GameObject sound = GameObject.FindGameObjectWithTag (Tag.SOUND);
				soundScript = sound.GetComponent<Sound> ();
			}
			return soundScript;
		}
	}
	public static Sound.SoundEnvironment SoundEnvironment {
		get {
			// Searched by name on every read. A scene without LevelSpecifics counts as WELLCOME,
			// which IsMenu treats as a menu.
			GameObject goLs = GameObject.Find ("LevelSpecifics");
			if (goLs == null) {
				return Sound.SoundEnvironment.WELLCOME;
			}
			return goLs.GetComponent<LevelSpecifics> ().environment;
		} 
	}
	public static bool IsBossLevel {
		get {
			// Each comparison reads SoundEnvironment again, so one call can run two scene
			// searches.
			if (SoundEnvironment.Equals (Sound.SoundEnvironment.UNCHI) || SoundEnvironment.Equals (Sound.SoundEnvironment.UNCHI2)) {
				return true;
			}
			return false;
		} 
	}
	public static bool IsMenu {
		get {
			if (SoundEnvironment.Equals (Sound.SoundEnvironment.MAPA) || SoundEnvironment.Equals (Sound.SoundEnvironment.WELLCOME)) {
				return true;
			}
			return false;
		} 
	}
	public static int GetWorld {
		get {
			// Only UNCHI2 and LEVEL2 map to world 2. Every other environment, menus included,
			// gives 1.
			if (SoundEnvironment.Equals (Sound.SoundEnvironment.UNCHI2)
			   || SoundEnvironment.Equals (Sound.SoundEnvironment.LEVEL2)) {
				return 2;
			}
			return 1;
		} 
	}
	public static float GetScreenSize ()
	{
		// Unity reports a dpi of 0 when it is unknown, so an 8-inch diagonal is assumed.
		// IsSmallScreen then treats such a screen as large.
		if (Screen.dpi < 0.1f) {
			return 8f;
		}
		float widthInches = Screen.width / (Screen.dpi);
		float heightInches = Screen.height / (Screen.dpi);
		// Example: 1920x1080 at 400 dpi is 4.8 by 2.7 inches, and sqrt(23.04 + 7.29) gives about
		// 5.51 inches.
		float diagonalInches = widthInches * widthInches + heightInches * heightInches;
		diagonalInches = Mathf.Sqrt (diagonalInches);
		return diagonalInches; 
	}

	public static bool IsOverInPlanet (Transform obj1, Transform obj2, Vector3 planet) {
		return IsOverInPlanet (obj1, obj2, planet, 0.2f);
	}
	public static bool IsOverInPlanet (Transform obj1, Transform obj2, Vector3 planet, float tolerance) {
		// obj1 counts as over when its near edge, plus tolerance, is farther from the centre than
		// obj2's far edge. Example: obj1 at 5 with size 1 and tolerance 0.2 gives 4.7; obj2 at 4
		// with size 1 gives 4.5; so the result is true.
		float dist1 = Vector3.Distance (obj1.position.IgnoreZ (), planet) - obj1.GetWorldUnits () / 2 + tolerance;
		float dist2 = Vector3.Distance (obj2.position.IgnoreZ (), planet) + obj2.GetWorldUnits () / 2;
		if (dist1 > dist2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares centre distances only, with no sizes or tolerance.
	/// </summary>
	public static bool IsOverInPlanet (Vector3 obj1, Vector3 obj2, Vector3 planet) {
		float dist1 = Vector3.Distance (obj1.IgnoreZ (), planet);
		float dist2 = Vector3.Distance (obj2.IgnoreZ (), planet);
		if (dist1 > dist2) {
			return true;
		}
		return false;
	}
	
	public static bool IsOverInPlanetRay (Transform obj1, Vector3 hitPoint, Vector3 planet, float tolerance) {
		float dist1 = Vector3.Distance (obj1.position.IgnoreZ (), planet) - obj1.GetWorldUnits () / 2 + tolerance;
		// The second distance is a raw point, with no half-size added.
		float dist2 = Vector3.Distance (hitPoint.IgnoreZ (), planet);
		if (dist1 > dist2) {
			return true;
		}
		return false;
	}
	
	public static bool IsOverInPlanetBCollider (Transform obj1, Transform obj2, Vector3 planet, float tolerance) {
		float dist1 = Vector3.Distance (obj1.position.IgnoreZ (), planet) - obj1.GetWorldUnits () / 2 + tolerance;
		float dist2 = Vector3.Distance (obj2.position.IgnoreZ (), planet) + obj2.GetWorldUnits () / 2;
		if (dist1 > dist2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Places the object on the ray from the planet centre through its current position. The
	/// distance is both half-sizes plus distance plus vOffset. An object exactly at the centre has
	/// a zero direction and lands on the centre.
	/// </summary>
	public static Vector3 PositionOverPlanet (Transform planet, Transform objectToPos, float distance, float vOffset)
	{
		Vector3 dir = (objectToPos.position - planet.position).normalized;
		Vector3 posi = planet.position + dir * (planet.GetWorldUnits () / 2 + objectToPos.GetWorldUnits () / 2 + distance + vOffset);
		return posi;
	}

	public static Vector3 PositionOverPlanet (Transform planet, Transform objectToPos) {
		return Utils.PositionOverPlanet (planet, objectToPos, 0, 0);
	}

	public static Quaternion RotationOverPlanet (Transform planet, Transform objectToPos) {
		return RotationOverPlanet (planet.position, objectToPos.position);
	}
	public static Quaternion RotationOverPlanet (Vector3 planet, Vector3 objectToPos) {
		// Turns world up to point away from the planet, so the object's up axis faces outward.
		Quaternion rotation = Quaternion.FromToRotation (Vector3.up, objectToPos - planet);
		return rotation;
	}

	public static void CustomAutomize(GameObject gameObject) {
		Debug.Log ("Atomizer is disabled");
	}
	/// <summary>
	/// The output is minutes:seconds with fractions dropped. Example: 125.7 gives "02:05". Times
	/// of 100 minutes or more print three digits.
	/// </summary>
	public static string FormatTime (float timecount)
	{
		float minutes = Mathf.Floor (timecount / 60); 
		float seconds = Mathf.Floor (timecount % 60); 
		
		string result = string.Format ("{0:00}:{1:00}", minutes, seconds);
		
		return result;

	}

	public static void ICloudSync() {
		// The helper is found by the object name "ICloudUtils" and then cached. When it is
		// missing, nothing is synced and the search is retried on the next call.
		if (iCloudUtilsScript == null) {
			if (Config.LOG) {
				Debug.Log ("Init ICloudUtilsScript");
			}
			GameObject iCloudUtilsGo = GameObject.Find ("ICloudUtils");
			if (iCloudUtilsGo == null) {
				Debug.Log("No iCloudUtilsScript");
				return;
			}
			iCloudUtilsScript = iCloudUtilsGo.GetComponent<iCloudUtils> ();
		}
		iCloudUtilsScript.SyncWithCloud ();
	}

	public static void DeleteICloudProgress() {
		if (iCloudUtilsScript == null) {
			if (Config.LOG) {
				Debug.Log ("Init ICloudUtilsScript");
			}
			GameObject iCloudUtilsGo = GameObject.Find ("ICloudUtils");
			if (iCloudUtilsGo == null) {
				Debug.Log("No iCloudUtilsScript");
				return;
			}
			iCloudUtilsScript = iCloudUtilsGo.GetComponent<iCloudUtils> ();
		}
		// Only opens a confirmation dialog; data is cleared after the user answers yes.
		iCloudUtilsScript.DeleteCloudData ();
	}

	public static bool IsSmallScreen() {
		// Six inches is the cut-off; exactly 6 still counts as small.
		if (GetScreenSize () > 6f) {
			return false;
		}
		return true;
	}
}
