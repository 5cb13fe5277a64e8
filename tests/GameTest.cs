using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with the example's scenes, the game's static state as at start,
/// and what the run prints kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Engine.Reset();
		Utils.DestroyUtils();
		// Static fields back to their initial values, as in a new process.
		foreach (Type type in new[] { typeof(Config), typeof(GameData), typeof(LevelConfig) }) type.TypeInitializer.Invoke(null, null);
		typeof(GameCenterUtils).GetField("yaHePreguntadoNoMolestar", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Scenes.Register();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected string Output { get { return output.ToString(); } }

	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Step();
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	protected static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.Objects) {
			if (go.name == name) return go;
		}
		return null;
	}

	/// <summary>A finger lifts over the object, as the example's touch command.</summary>
	protected static void Touch(string name)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(Find(name).transform.position);
		Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
		Engine.Step();
		Engine.SetTouches();
	}

	/// <summary>A touch held at a screen point.</summary>
	protected static void Hold(float x, float y, float seconds)
	{
		Engine.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Engine.Step();
		Engine.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Stationary });
		Engine.Run(seconds);
		Engine.SetTouches();
	}
}
