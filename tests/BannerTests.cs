using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The banner fed by the message server (its stand-in, reached as a proxy).</summary>
public class BannerTests : GameTest
{
	/// <summary>Serves the JSON on the proxy port, loads Wellcome and waits for ConfigurableText.</summary>
	void Fetch(string json)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, json);
		string server = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/message_server.py");
		using (Process process = Process.Start(new ProcessStartInfo("python3", server + " " + ProxyPort + " " + file) { RedirectStandardOutput = true })) {
			try {
				process.StandardOutput.ReadLine();
				LoadAndWait();
			} finally {
				process.Kill();
				File.Delete(file);
			}
		}
	}

	/// <summary>Loads Wellcome and runs until ConfigurableText has its answer.</summary>
	void LoadAndWait()
	{
		int start = Output.Length;
		Load("Wellcome");
		for (int i = 0; i < 500 && !Regex.IsMatch(Output.Substring(start), "Language |No text in server|Invalid JSON"); i++) {
			Thread.Sleep(10);
			Engine.Step();
		}
	}

	[Fact]
	public void TheServedTextProbabilityLinkAndPrefixesAreStored()
	{
		GameData.StoreStars("Level1", 3, 10);
		Fetch("{\"default\": \"Play the new planets\", \"Spanish\": \"Juega\", \"probability\": 100, \"link\": \"http://planets.example/new\", \"prefix1\": \"abc\", \"prefix2\": \"ab\"}");
		Assert.Equal("Play the new planets", PlayerPrefs.GetString("configurable_text"));
		Assert.Equal(100, PlayerPrefs.GetInt("configurable_text_prob"));
		Assert.Equal("http://planets.example/new", PlayerPrefs.GetString("configurable_text_link"));
		Assert.Equal(3, GameData.GetCredits());
		Assert.Equal(2, GameData.GetConfCreditsIncrement());

		// Next visit: the banner slides in once the panels are in, out when hidden, and opens its link.
		Load("Wellcome");
		Assert.Equal("Play the new planets", Find("BannerText").GetComponent<UnityEngine.UI.Text>().text);
		Engine.Run(9);
		float shown = Find("Banner").transform.position.y;
		Assert.True(shown < -39, "banner at " + shown);
		VisualUtils.HidePannel();
		Engine.Run(1);
		Assert.True(Find("Banner").transform.position.y > shown);
		Find("Banner").SendMessage("ClickOnLink");
		Assert.Contains("[app] open URL http://planets.example/new", Output);

		// On a Spanish device the Spanish text wins over the default.
		System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("es-ES");
		Fetch("{\"default\": \"Play\", \"Spanish\": \"Juega\"}");
		Assert.Equal("Juega", PlayerPrefs.GetString("configurable_text"));
	}

	[Fact]
	public void BadJsonOrNoServerLeaveTheOldValues()
	{
		GameData.SetConfigurableText("Old");
		Fetch("{\"default\": ");
		Assert.Contains("Invalid JSON", Output);
		Assert.Equal("Old", PlayerPrefs.GetString("configurable_text"));
		LoadAndWait();
		Assert.Contains("No text in server", Output);
		Assert.Equal("Old", PlayerPrefs.GetString("configurable_text"));
	}

	[Fact]
	public void TheBannerStaysHiddenWithoutStarsOrShortText()
	{
		GameData.SetConfigurableText("Long enough");
		GameData.SetTextProb(100);
		Load("Wellcome");
		Engine.Run(10);
		Assert.True(Find("Banner").transform.position.y > -1);
	}
}
