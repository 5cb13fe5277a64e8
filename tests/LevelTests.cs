/*
 * Tests for playing a level, each loading a scene, advancing the clock, and then touching, holding
 * or sending messages to named objects. Results are read back from the HUD texts, from GameData,
 * Config and Time, and from the captured Output. Credits, deaths and stored stars live in
 * GameData, so they carry across level reloads within a test. The last two tests set LevelComplete
 * active directly and wait out its sequence, which needs about 11 seconds before the stored
 * results and menus can be checked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level, its hazards, the pause and end menus, completing it.</summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// Looks the player up on every use, so it keeps working after the level reloads.
	/// </summary>
	static Player Player { get { return Find("Player").GetComponent<Player>(); } }
	static PlayerHud Hud { get { return Utils.PlayerHudScript; } }
	static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	[Fact]
	public void PlayerRunsJumpsToTheNextPlanetAndTheCameraFollows()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		Assert.Equal(PStatus.PLANET, Player.GetStatus());
		Assert.Equal(Find("Planeta1").transform.position, Player.GetPlanet().Value);
		// After 3 seconds the HUD shows 00:02 elapsed out of 00:45, and entering the level has
		// cost one credit.
		Assert.Equal("00:02", Text("TimeCounter"));
		Assert.Equal("/ 00:45", Text("TimeCounterTotal"));
		Assert.Equal("4", Text("Credits"));
		Assert.Equal(Config.CREDIT_INITIAL - 1, GameData.GetCredits());
		Assert.NotNull(Find("Credit(Clone)"));
		Assert.False(Find("GameStatusPhone").activeSelf);

		Vector3 before = Find("Player").transform.position;
		// A hold at x 1300 makes the player run along Planeta1.
		Hold(1300, 1500, 0.7f);
		Vector3 after = Find("Player").transform.position;
		Assert.True(after.x > before.x + 2, "ran to " + after);
		// While running it stays 8.5 units from the origin, to zero decimals.
		Assert.Equal(8.5f, Vector3.Distance(after, Vector3.zero), 0);
		// A hold at x 768 makes the player leave the planet; it lands on Planeta2 within 3
		// seconds, with the camera rig less than 4 units away on x and y.
		Hold(768, 1500, 0.2f);
		Assert.True(Player.GetStatus().IsFlying());
		Engine.Run(3);
		Assert.Equal(PStatus.PLANET, Player.GetStatus());
		Assert.Equal(Find("Planeta2").transform.position, Player.GetPlanet().Value);
		Assert.True(Vector3.Distance(Find("CameraRig").transform.position.IgnoreZ(), Find("Player").transform.position.IgnoreZ()) < 4);

		Hud.AddStar();
		Assert.Equal("1", Text("StarCounter"));
	}

	[Fact]
	public void LostInSpaceDiesAndTheLevelReloadsForACredit()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		// A 3 second hold leaves the player in SPACE; the death is counted within the next 4
		// seconds, and ExplosionCruzRoja appears.
		Hold(768, 1500, 3);
		Assert.Equal(PStatus.SPACE, Player.GetStatus());
		Assert.Equal(0, GameData.GetDeaths());
		Engine.Run(4);
		Assert.Equal(1, GameData.GetDeaths());
		Assert.NotNull(Find("ExplosionCruzRoja"));
		Engine.Run(2);
		Assert.Equal("Level1", Scene);
		Assert.True(Find("Player").GetComponent<SpriteRenderer>().enabled);
		// The reload costs a second credit, leaving CREDIT_INITIAL - 2.
		Engine.Run(3);
		Assert.Equal(Config.CREDIT_INITIAL - 2, GameData.GetCredits());
	}

	[Fact]
	public void ThreeHitsTakeTheHeartsAndKill()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		for (int hit = 1; hit <= 3; hit++) {
			// Each PolillaRay is placed one unit above the player and removes one heart, Heart3
			// first and then Heart2 and Heart1.
			Object.Instantiate(Resources.Load("PolillaRay"), Find("Player").transform.position + Vector3.up, Quaternion.identity);
			Engine.Run(0.2f);
			Assert.False(Find("Heart" + (4 - hit)).activeSelf);
			// The wait is 1.5 seconds after the first two hits and only 0.2 seconds after the
			// last.
			Engine.Run(hit < 3 ? 1.5f : 0.2f);
		}
		Assert.Equal(0, Hud.GetLives());
		Assert.Equal(1, GameData.GetDeaths());
		Assert.Contains("[audio] effect Damage", Output);
		Assert.NotNull(Find("ExplosionTrianguloRojo"));
		Engine.Run(2);
		// Two seconds after the death the lives are back at 3.
		Assert.Equal(3, Hud.GetLives());
	}

	[Fact]
	public void SporePlantsOnPlanetsAndHurtsThePlayer()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		// A spore far from the player, at (0, -8.3, 0), grows an EnemyPlant and costs no life; one
		// dropped just above the player costs one life.
		Object.Instantiate(Resources.Load("Spore"), new Vector3(0, -8.3f, 0), Quaternion.identity);
		Engine.Run(0.1f);
		Assert.NotNull(Find("EnemyPlant(Clone)"));
		Assert.Equal(3, Hud.GetLives());
		Object.Instantiate(Resources.Load("Spore"), Find("Player").transform.position + Vector3.up, Quaternion.identity);
		Engine.Run(0.1f);
		Assert.Equal(2, Hud.GetLives());
		Assert.DoesNotContain("[error]", Output);
	}

	[Fact]
	public void BulletDestroysThePlayersPlanetWithAFlash()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		Object.Instantiate(Resources.Load("Bullet"), new Vector3(-30, 0, 0), Quaternion.identity);
		bool flashed = false;
		// Steps until Planeta1 is gone, at most 300 frames, and records whether Filter was active
		// on any of those frames, since the flash may be over by the time the loop ends.
		for (int i = 0; i < 300 && Find("Planeta1") != null; i++) {
			Engine.Step();
			flashed |= Find("Filter").activeSelf;
		}
		Assert.Null(Find("Planeta1"));
		Assert.True(flashed || Find("Filter").activeSelf);
		// With its planet destroyed the player has no planet and is flying.
		Assert.Null(Player.GetPlanet());
		Assert.True(Player.GetStatus().IsFlying());
		Assert.NotNull(Find("BigExplosion(Clone)"));
		Engine.Run(1);
		Assert.False(Find("Filter").activeSelf);
		Assert.Null(Find("Bullet(Clone)"));
	}

	[Fact]
	public void PauseStopsTimeAndTheMenusGoOn()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		Find("PauseButton").SendMessage("Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Find("PauseButtons").activeSelf);
		// SPEED turns red, and PLAY then resumes at 1.15 instead of 1; after OnApplicationPause,
		// Play restores the same 1.15.
		Touch("SPEED");
		Assert.Equal(Color.red, Find("SPEED").GetComponent<SpriteRenderer>().color);
		Touch("PLAY");
		Assert.False(Find("PauseButtons").activeSelf);
		Assert.Equal(1.15f, Time.timeScale);
		Find("PauseButton").SendMessage("OnApplicationPause", true);
		Assert.Equal(0f, Time.timeScale);
		Find("PauseButton").SendMessage("Play");
		Assert.Equal(1.15f, Time.timeScale);

		// With no credits the reload opens the TimerToCredits popup instead of reloading; with 2
		// credits it reloads Level1, and the HUD time restarts at 0.
		GameData.SetCredits(0);
		Find("PauseButton").SendMessage("ReloadAndDecrementC");
		Engine.Run(1);
		Assert.NotNull(Find("TimerToCredits"));
		Find("RewardButton").SendMessage("Close");
		GameData.SetCredits(2);
		Find("PauseButton").SendMessage("ReloadAndDecrementC");
		Engine.Run(1);
		Assert.Equal("Level1", Scene);
		Assert.Equal(0, Hud.GetTime());

		Find("PauseButton").SendMessage("Pause");
		Touch("BACK");
		Engine.Run(1);
		Assert.Equal("LevelSelectionN", Scene);
		LevelConfig.LoadLevel("Level3");
		Engine.Step();
		// Back from a world-two level returns to the world-two map.
		Find("PauseButton").SendMessage("Back");
		Engine.Run(1);
		Assert.Equal("LevelSelectionMundo2", Scene);
		// Each of these messages loads its scene in turn, ending on Wellcome with MusicFinal
		// looping.
		foreach (string target in new[] { "GoToCreditos", "GoToFinal", "GoToWellcome" }) {
			Find("BACK").SendMessage(target);
			Engine.Run(1);
		}
		Assert.Equal("Wellcome", Scene);
		Assert.Contains("[audio] play MusicFinal (loop)", Output);
	}

	[Fact]
	public void LevelCompleteScoresStoresAndOpensTheEndMenu()
	{
		Social.localUser.Authenticate(null);
		LevelConfig.LoadLevel("LevelP1");
		Engine.Run(3);
		// Eight stars are added and LevelComplete is switched on directly; the end buttons are
		// still hidden at 6 seconds and shown by 11.
		for (int i = 0; i < 8; i++) Hud.AddStar();
		Find("LevelComplete").SetActive(true);
		Engine.Run(6);
		Assert.False(Find("EndButtons").activeSelf);
		Engine.Run(5);
		Assert.Equal(Color.white, Find("Star1").GetComponent<Image>().color);
		Assert.Equal(Color.white, Find("Star2").GetComponent<Image>().color);
		Assert.Equal(Color.white, Find("Star3").GetComponent<Image>().color);
		// The stored star count and time come from this run, the credits end at CREDIT_INITIAL,
		// and world two is now unlocked.
		Assert.Equal(3, GameData.GetStars("LevelP1"));
		Assert.Equal(Hud.GetTime(), GameData.GetTime("LevelP1"));
		Assert.Equal(Config.CREDIT_INITIAL, GameData.GetCredits());
		Assert.True(Find("EndButtons").activeSelf);
		Assert.Equal("LevelP1", Config.levelCompleted);
		Assert.Contains("[audio] play MusicBaile", Output);
		Assert.Contains("[analytics] LevelComplete level=World 1 - LevelP1", Output);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_RECUPERAR_PLANETA", Output);
		Assert.Contains("[social] score 3 reported to LEADERBOARD_ID_NORMAL", Output);
		Assert.True(GameData.World2Unlocked());
	}

	[Fact]
	public void ABetterReplayIsFlaggedAsImproved()
	{
		// Stores a previous result of 0 stars with a time of 100, for the replay to be compared
		// against.
		GameData.StoreStars("Level1", 0, 100);
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		// KillP before completing leaves this run with one star, so only the first two star images
		// stay tinted.
		Player.KillP();
		Find("LevelComplete").SetActive(true);
		Engine.Run(11);
		Assert.NotEqual(Color.white, Find("Star1").GetComponent<Image>().color);
		Assert.NotEqual(Color.white, Find("Star2").GetComponent<Image>().color);
		Assert.Equal(1, GameData.GetStars("Level1"));
		// One star beats the stored 0, so levelImproved names Level1, while levelCompleted is not
		// set to Level1.
		Assert.Equal("Level1", Config.levelImproved);
		Assert.Equal("levelCompleted", Config.levelCompleted);
	}
}
