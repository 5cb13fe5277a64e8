/*
 * Tests for the saved-progress store, the credit timer, the banner cache, localized labels and the
 * geometry and transform helpers. Each fact writes through GameData or the helpers and then reads
 * the result back, either through the getters or straight from PlayerPrefs. The base class is
 * assumed to give each fact fresh prefs, English, normal difficulty and a default screen.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The progress data and the helpers beneath them.</summary>
public class ProgressDataTests : GameTest
{
	[Fact]
	public void StarsAreKeptPerDifficultyWithTheBestTimeAndTotals()
	{
		// A worse result (1 star in 30) leaves both the 2 stars and the 40 time in place, but a
		// second 2-star run in 35 lowers the time. So the time follows the best run, not only the
		// best star count.
		GameData.StoreStars("Level1", 2, 40);
		GameData.StoreStars("Level1", 1, 30);
		Assert.Equal(2, GameData.GetStars("Level1"));
		Assert.Equal(40, GameData.GetTime("Level1"));
		GameData.StoreStars("Level1", 2, 35);
		Assert.Equal(35, GameData.GetTime("Level1"));
		GameData.StoreStars("Level3", 3, 50);
		// Level1 counts toward world 1 and Level3 toward world 2, giving totals of 2, 3 and 5
		// across two completed levels.
		Assert.Equal(2, GameData.GetWorldStars(1));
		Assert.Equal(3, GameData.GetWorldStars(2));
		Assert.Equal(5, GameData.GetTotalStars());
		Assert.Equal(2, GameData.GetCompletedLevels());

		LevelConfig.ChangeDifficulty();
		Assert.Equal(Difficulty.EASY, LevelConfig.GetDifficulty());
		// A level finished on normal only reads as completed with 0 stars on easy.
		Assert.Equal(0, GameData.GetStars("Level1"));
		// A level never played reads as -1, unlike the 0 of a level finished on another
		// difficulty.
		Assert.Equal(-1, GameData.GetStars("Level2"));
		Assert.Equal(0, GameData.GetTotalStars());
		Assert.Equal(5, GameData.GetTotalStars(Difficulty.NORMAL));
	}

	[Fact]
	public void WorldsOpenWithLevelP1OrTenStars()
	{
		GameData.StoreStars("Level1", 3, 10);
		GameData.StoreStars("Level2", 3, 10);
		GameData.StoreStars("Level3", 3, 10);
		// Three perfect world-1 levels are not enough. Only a Dragon record or a LevelP1 record,
		// even at 0 stars, opens world 2.
		Assert.False(GameData.World2Unlocked());
		GameData.StoreStars("Dragon", 1, 10);
		Assert.True(GameData.World2Unlocked());
		GameData.Clean();
		Assert.False(GameData.World2Unlocked());
		GameData.StoreStars("LevelP1", 0, 10);
		Assert.True(GameData.World2Unlocked());
		// World 3 needs the Dragon record on top of LevelP1.
		Assert.False(GameData.World3Unlocked());
		GameData.StoreStars("Dragon", 1, 10);
		Assert.True(GameData.World3Unlocked());
	}

	[Fact]
	public void CreditsRefillOnlyWhenEmptyAndTheWaitIsOver()
	{
		Assert.Equal(Config.CREDIT_INITIAL, GameData.GetCredits());
		GameData.SetCredits(0);
		// The empty-credits moment is stamped, so InitCredits keeps the count at 0 and the wait
		// starts near the full renew time.
		GameData.OutOfCreditsTime();
		GameData.InitCredits();
		Assert.Equal(0, GameData.GetCredits());
		Assert.InRange(GameData.GetTimeUntilCredits(), Config.CREDIT_RENEW_TIME - 2, Config.CREDIT_RENEW_TIME);
		// The stamp is moved further back than the renew time, so the next InitCredits finds the
		// wait over and refills by the increment.
		PlayerPrefs.SetString("time_out_of_credits", DateTime.Now.AddSeconds(-Config.CREDIT_RENEW_TIME - 5).ToBinary() + "");
		GameData.InitCredits();
		Assert.Equal(Config.CREDIT_INCREMENT, GameData.GetCredits());
		// The server's prefixes set the amounts by their length, clamped.
		GameData.SetPrefixIniIncCred(2, "abcdefgh");
		Assert.Equal(4, GameData.GetConfCreditsIncrement());
		PlayerPrefs.DeleteKey("credits");
		// With the credits key gone, mode 1's length of 1 is raised to 2, and that becomes the
		// starting amount.
		GameData.SetPrefixIniIncCred(1, "a");
		Assert.Equal(2, GameData.GetCredits());
	}

	[Fact]
	public void BackupVisitsCleanAndCounters()
	{
		GameData.StoreStars("Level1", 3, 20);
		GameData.BackUpProgress();
		GameData.StoreStars("Level2", 3, 20);
		GameData.BackUpProgress();
		// The first backup is kept. The second one, taken after Level2, left Level2's backup at
		// -1.
		Assert.Equal(3, PlayerPrefs.GetInt("Level1_" + GameData.starPrefixBackup));
		Assert.Equal(-1, PlayerPrefs.GetInt("Level2_" + GameData.starPrefixBackup));

		Assert.False(GameData.isVisited("Intro"));
		GameData.Visit("Intro");
		Assert.True(GameData.isVisited("Intro"));
		GameData.Clean();
		Assert.False(GameData.isVisited("Intro"));
		Assert.Equal(-1, GameData.GetStars("Level1"));
		// Clean wipes stars and visits, and the credits return to the configured 2.
		Assert.Equal(2, GameData.GetCredits());

		Social.localUser.Authenticate(null);
		for (int i = 0; i < 11; i++) GameData.DieInc();
		Assert.Equal(11, GameData.GetDeaths());
		// After 11 deaths the deaths-10 achievement is reported exactly once, not once per death
		// past 10.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "ACHIEVEMENT_ID_DEATHS_10 "));
		GameData.EnemiesInc();
		GameData.LightInc();
		GameData.LightInc();
		GameData.PersistTempInc();
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfEnemies"));
		Assert.Equal(2, PlayerPrefs.GetInt("numberOfLights"));
	}

	[Fact]
	public void BannerIsCachedUntilInitAgain()
	{
		GameData.SetConfigurableText("Hola");
		GameData.SetTextProb(40);
		Assert.Equal(new[] { "Hola", "40", "" }, GameData.GetConfigurableBanner());
		GameData.SetConfigurableTextLink("http://x.example");
		// The new link does not appear in the cached banner until the cache is rebuilt on the next
		// line.
		Assert.Equal("", GameData.GetConfigurableBanner()[2]);
		GameData.InitConfigurableBanner();
		Assert.Equal("http://x.example", GameData.GetConfigurableBanner()[2]);
	}

	[Fact]
	public void LabelsComeInTheSystemLanguageElseEnglish()
	{
		Assert.Equal("ESPERA", LocalizedAdsDic.GetAdsLocalized("Spanish")[0]);
		// An unknown language falls back to the English labels.
		Assert.Equal("WATCH AN AD", LocalizedAdsDic.GetAdsLocalized("Klingon")[1]);
		Assert.Equal("DIFÍCIL", DificultadLocalDic.GetDifLocalized("Spanish", Difficulty.NORMAL));
		Assert.Equal("EASY", DificultadLocalDic.GetDifLocalized("Klingon", Difficulty.EASY));
		CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
		Assert.Equal(SystemLanguage.Portuguese, Application.systemLanguage);
	}

	[Fact]
	public void UtilsFormatTimeScreenSizeAndPlanetGeometry()
	{
		Assert.Equal("02:05", Utils.FormatTime(125.7f));
		// The default screen measures between 9.6 and 9.8 inches.
		Assert.InRange(Utils.GetScreenSize(), 9.6f, 9.8f);
		Assert.False(Utils.IsSmallScreen());
		// 750 by 1334 pixels at 326 dpi gives a diagonal of about 1530 pixels, which is about 4.7
		// inches, so the screen counts as small.
		Engine.SetScreen(750, 1334, 326);
		Assert.True(Utils.IsSmallScreen());
		// A dpi of 0 cannot give a size, so the helper falls back to 8.
		Engine.SetScreen(750, 1334, 0);
		Assert.Equal(8f, Utils.GetScreenSize());

		Transform planet = new GameObject("P").transform;
		planet.localScale = Vector3.one * 10;
		Transform thing = new GameObject("T").transform;
		thing.position = new Vector3(3, 4, 0);
		thing.localScale = Vector3.one * 2;
		// A planet scaled to 10 has radius 5. The thing at distance 5 is pushed out along (0.6,
		// 0.8) by its own half-size of 1, to distance 6.
		Vector3 over = Utils.PositionOverPlanet(planet, thing);
		Assert.True(Vector3.Distance(over, new Vector3(3.6f, 4.8f, 0)) < 0.001f);
		Assert.True(Utils.RotationOverPlanet(planet, thing) * Vector3.up == new Vector3(0.6f, 0.8f, 0));
		Assert.True(Utils.IsOverInPlanet(new Vector3(0, 7, 5), new Vector3(0, 6, 0), Vector3.zero));
		thing.position = over;
		Assert.True(Utils.IsOverInPlanet(thing, planet, Vector3.zero));
		thing.position = over * 0.5f;
		// At half of that distance the point is inside the planet, so it is not over it.
		Assert.False(Utils.IsOverInPlanet(thing, planet, Vector3.zero));
	}

	[Fact]
	public void ExtensionsSearchAndClosestPlanet()
	{
		var root = new GameObject("Root");
		var child = new GameObject("Child") { tag = "Ground" };
		child.transform.parent = root.transform;
		var deep = new GameObject("Deep");
		deep.transform.parent = child.transform;
		Assert.Equal(deep.transform, root.transform.Search("Deep"));
		Assert.Null(root.transform.Search("None"));
		Assert.Equal(child.transform, root.transform.FindChildWithTag("Ground"));
		Assert.True(deep.transform.HasParentTag("Ground"));

		var near = new GameObject("Near") { tag = Tag.PLANET };
		near.transform.position = new Vector3(5, 0, 0);
		var far = new GameObject("Far") { tag = Tag.PLANET };
		far.transform.position = new Vector3(50, 0, 0);
		// From the root at the origin, the planet at 5 is nearer than the one at 50.
		Assert.Equal(near.transform, root.transform.GetClosestPlanet());
		Assert.Equal(new Vector3(1, 2, 0), new Vector3(1, 2, 3).IgnoreZ());
	}
}
