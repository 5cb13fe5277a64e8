using System;
using System.Collections.Generic;
using System.Linq;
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
	/// <summary>The game's static fields as at start, set back before each test as in a new process.</summary>
	static readonly Dictionary<FieldInfo, object> initial = new[] { typeof(Config), typeof(GameData), typeof(LevelConfig), typeof(GameCenterUtils), typeof(SocialUtils) }
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

	/// <summary>Every web request goes through a proxy on this machine, where BannerTests serves the messages.</summary>
	protected static readonly int ProxyPort = FreePort();

	static GameTest()
	{
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + ProxyPort);
	}

	static int FreePort()
	{
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>The system's language as at start, set back before each test.</summary>
	static readonly System.Globalization.CultureInfo systemCulture = System.Globalization.CultureInfo.CurrentUICulture;

	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		System.Globalization.CultureInfo.CurrentUICulture = systemCulture;
		Engine.Reset();
		Utils.DestroyUtils();
		foreach (var field in initial) field.Key.SetValue(null, field.Value);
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
