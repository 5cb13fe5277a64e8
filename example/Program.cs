/*
 * Drives the game one typed command at a time: Main sets the screen, loads the first scene and
 * then feeds each input line to Command, printing its one-line report or the failure message.
 * Command advances the engine through Engine.Step and Engine.Run and sets touches with
 * Engine.SetTouches, so scripts only move while a command is running. Show and State build
 * readable descriptions, while Named, Argument and Number turn command words into objects and
 * values. The scene field is the only state that lasts between commands and is used to print a
 * "[scene]" line whenever the active scene changes. Scenes.Register runs first, because a scene
 * name with no registered builder only logs an error and loads nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game on a tablet screen (or a phone's with the argument "phone") at Wellcome and
/// plays the device's part from standard input, one command a line. Time stands still between
/// commands: frames run only on wait, hold and touch.
/// </summary>
public static class Program {

	/// <summary>
	/// Printed once at start-up and returned for any unknown command word.
	/// </summary>
	const string HELP = "commands: touch NAME | hold X Y SECONDS | send NAME METHOD [ARG] | enable NAME | spawn PREFAB X Y"
		+ " | wait SECONDS | show [NAME] | prefs | answer yes|no | quit";

	/// <summary>
	/// Name of the last scene announced; it is compared after every command so that "[scene]" is
	/// printed only on a change.
	/// </summary>
	static string scene = "";

	public static void Main(string[] args) {
		Scenes.Register();
		if (args.Length > 0 && args[0].Equals("phone")) {
			Engine.SetScreen(750, 1334, 326);
		} else {
			Engine.SetScreen(1536, 2048, 264);
		}
		Console.WriteLine(HELP);
		// No frame is running yet, so the scene is built before this call returns and
		// GetActiveScene already names it on the next line.
		SceneManager.LoadScene("Wellcome");
		scene = SceneManager.GetActiveScene().name;
		Console.WriteLine("[scene] " + scene);
		string line;
		// Ends at end of input, on "quit", or when a script calls Application.Quit during a
		// command's frames.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
			// gaps, so "  wait   2 " gives ["wait", "2"].
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			// With piped input the commands are echoed, so the transcript shows each command above
			// its output.
			if (Console.IsInputRedirected) {
				Console.WriteLine("> " + line.Trim());
			}
			if (words[0].Equals("quit")) {
				break;
			}
			// A missing word (IndexOutOfRangeException), a bad number (FormatException) or an
			// unknown name from Named is reported, and the loop keeps reading.
			try {
				Console.WriteLine(Command(words));
			} catch (Exception e) {
				Console.WriteLine("failed: " + e.Message);
			}
			// Scene loads requested inside a frame happen at the end of that frame, so the change
			// is detected here, after the command.
			if (SceneManager.GetActiveScene().name != scene) {
				scene = SceneManager.GetActiveScene().name;
				Console.WriteLine("[scene] " + scene);
			}
		}
	}

	/// <summary>
	/// Runs one command and tells briefly what it did.
	/// </summary>
	static string Command(string[] w) {
		GameObject go;
		switch (w[0]) {
		case "touch":
			go = GameObject.Find(w[1]);
			if (go == null) {
				return "no active object named " + w[1];
			}
			if (Camera.main == null) {
				return "no main camera";
			}
			// Only active objects are found, and the touch point is the object's world position
			// projected to screen pixels; the raycast is only reported and does not choose the
			// target.
			Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
			RaycastHit hit;
			string hits = Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit) ? hit.collider.name : "nothing";
			// The touch exists for exactly one frame in the Ended phase and is then cleared;
			// converting to Vector2 drops the depth.
			Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
			Engine.Step();
			Engine.SetTouches();
			return "touched " + go.name + " at " + Xy(point) + " (hits " + hits + ")";
		// The touch is Began for one frame, Stationary for the held time and Ended for one frame.
		// For example, "hold 100 200 0.5" runs 1 + 30 + 1 = 32 frames.
		case "hold":
			Vector2 at = new Vector2(Number(w[1]), Number(w[2]));
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
			Engine.Step();
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
			Engine.Run(Number(w[3]));
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
			Engine.Step();
			Engine.SetTouches();
			return "held " + Xy(at) + " for " + w[3] + " s";
		case "send":
			go = Named(w[1]);
			// Words after the fourth are ignored; with no argument the message goes to methods
			// without parameters.
			if (w.Length > 3) {
				go.SendMessage(w[2], Argument(go, w[2], w[3]));
			} else {
				go.SendMessage(w[2]);
			}
			return "sent " + w[2] + " to " + go.name;
		case "enable":
			// Named also finds inactive objects, so this can reveal a hidden object, and
			// activation calls its scripts' Awake or OnEnable.
			Named(w[1]).SetActive(true);
			return "enabled " + w[1];
		case "spawn":
			// Resources.Load returns a registered prefab or a blank object of that name, and the
			// copy is placed at z = 0.
			go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(w[1]), new Vector3(Number(w[2]), Number(w[3]), 0), Quaternion.identity);
			return "spawned " + go.name + " at " + Xy(go.transform.position);
		case "wait":
			Engine.Run(Number(w[1]));
			// Run rounds the time up to whole frames; the time printed is scaled time, so it stays
			// the same while timeScale is 0.
			return "waited " + w[1] + " s (time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + ")";
		case "show":
			return w.Length > 1 ? Show(Named(w[1])) : Show();
		case "prefs":
			// The preferences are listed in key order.
			return "prefs:\n" + string.Join("\n", Engine.PlayerPrefsDump().Select(p => "  " + p.Key + " = " + p.Value));
		case "answer":
			// Any word other than "yes" counts as NO; a false result from Answer means nothing was
			// waiting for an answer.
			return IOSDialog.Answer(w[1].Equals("yes") ? IOSDialogResult.YES : IOSDialogResult.NO) ? "answered " + w[1] : "no dialog pending";
		default:
			return HELP;
		}
	}

	/// <summary>
	/// The scene, the visible texts, the settings and, in a level, the player and the HUD.
	/// </summary>
	static string Show() {
		string s = "scene " + SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture)
			+ " s, timeScale " + Time.timeScale + "\ncredits " + GameData.GetCredits() + ", difficulty " + LevelConfig.GetDifficulty()
			+ ", music " + (Config.musicOn ? "on" : "off") + ", fx " + (Config.fxOn ? "on" : "off");
		iTween.CameraFade fade = UnityEngine.Object.FindObjectOfType<iTween.CameraFade>();
		if (fade != null) {
			s += ", fade " + fade.alpha.ToString("0.00", CultureInfo.InvariantCulture);
		}
		GameObject player = GameObject.FindGameObjectWithTag(Tag.PLAYER);
		// The player line appears only when the tagged object carries a Player component.
		if (player != null && player.GetComponent<Player>() != null) {
			s += "\nplayer " + Xy(player.transform.position) + " " + player.GetComponent<Player>().GetStatus();
		}
		GameObject status = GameObject.FindGameObjectWithTag("GameStatus");
		if (status != null) {
			PlayerHud hud = status.GetComponent<PlayerHud>();
			s += ", lives " + hud.GetLives() + ", stars " + hud.GetStars() + "/" + hud.GetTotalStars() + ", time " + hud.GetTime();
		}
		// A text is listed only if it would be seen: its component is enabled, and both its colour
		// alpha and its renderer alpha are above zero.
		var texts = UnityEngine.Object.FindObjectsOfType<Text>()
			.Where(t => t.enabled && t.color.a > 0 && t.canvasRenderer.GetAlpha() > 0 && !string.IsNullOrEmpty(t.text))
			.Select(t => t.name + " \"" + t.text + "\"");
		return s + "\ntexts: " + string.Join(", ", texts);
	}

	/// <summary>
	/// One object: active or not, where, its components with their state, its children.
	/// </summary>
	static string Show(GameObject go) {
		// An object whose own flag is on but whose parent is inactive is shown as "inactive
		// (parent)".
		string s = go.name + (go.activeInHierarchy ? " active" : go.activeSelf ? " inactive (parent)" : " inactive")
			+ " at " + Xy(go.transform.position) + (go.tag != "Untagged" ? " tag " + go.tag : "");
		foreach (Component c in go.GetComponents<Component>()) {
			s += "\n  " + c.GetType().Name + State(c);
		}
		if (go.transform.childCount > 0) {
			s += "\n  children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.name + (t.gameObject.activeSelf ? "" : " (inactive)")));
		}
		return s;
	}

	/// <summary>
	/// Order matters: Text, Image and Button are Behaviours and SpriteRenderer is a Renderer, so
	/// the more specific checks come first; other enabled Behaviours print nothing.
	/// </summary>
	static string State(Component c) {
		if (c is Text text) {
			return " \"" + text.text + "\" " + text.color + " alpha " + text.canvasRenderer.GetAlpha() + (text.enabled ? "" : " disabled");
		}
		if (c is Image image) {
			return " " + image.color + " alpha " + image.canvasRenderer.GetAlpha() + (image.enabled ? "" : " disabled");
		}
		if (c is Button button) {
			return button.interactable ? " interactable" : " not interactable";
		}
		if (c is SpriteRenderer sprite) {
			return " " + sprite.color + (sprite.enabled ? "" : " disabled");
		}
		if (c is Renderer renderer) {
			return " material " + renderer.material.color + (renderer.enabled ? "" : " disabled");
		}
		if (c is Behaviour behaviour && !behaviour.enabled) {
			return " disabled";
		}
		return "";
	}

	/// <summary>
	/// The active object of that name, else any object of that name.
	/// </summary>
	static GameObject Named(string name) {
		// Find sees only active objects; the fallback also takes inactive ones and returns the
		// first in load order.
		GameObject go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name);
		if (go == null) {
			throw new ArgumentException("no object named " + name);
		}
		return go;
	}

	/// <summary>
	/// The argument as the receiving method takes it (string, number, bool, enum, or a vector
	/// written X,Y[,Z]).
	/// </summary>
	static object Argument(GameObject go, string method, string arg) {
		// Each script's class chain is searched up to MonoBehaviour, and the first one-parameter
		// method with that name sets the type. A typed value is needed because Engine.FindMethod
		// only passes an argument that fits the parameter.
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) {
			for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
				if (mi != null) {
					Type p = mi.GetParameters()[0].ParameterType;
					if (p == typeof(Vector3)) {
						float[] xyz = arg.Split(',').Select(Number).ToArray();
						// "1,2" gives (1, 2, 0); a single number throws an
						// IndexOutOfRangeException.
						return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
					}
					// Enum names are matched without regard to case; other types are converted
					// with invariant culture, so "0.5" becomes a float and "true" a bool.
					return p.IsEnum ? Enum.Parse(p, arg, true) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
				}
			}
		}
		// When no script has a matching method, the text is sent unchanged.
		return arg;
	}

	static float Number(string s) {
		// Invariant culture means the decimal point is always ".", whatever the machine's locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string Xy(Vector3 v) {
		// One decimal place; z is left out.
		return "(" + v.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.0", CultureInfo.InvariantCulture) + ")";
	}
}
