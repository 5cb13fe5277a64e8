/*
 * Tests for the world maps and the screens that lead in and out of them. Each test prepares stored
 * stars, credits or Config flags, loads a scene, touches or sends messages to named objects, and
 * then checks the scene that becomes current, the objects in it, and the captured Output. Fades
 * into a level take about a second, so most checks wait that long. The credit popup tests write
 * the out-of-credits time into PlayerPrefs and wait in real time, because that countdown follows
 * the system clock rather than the engine clock.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The world maps, entering a level, the tutorials and intro, the credits.</summary>
public class MapTests : GameTest
{
	/// <summary>
	/// Compares the name exactly, so only copies whose full name matches are counted.
	/// </summary>
	static int Count(string name) { return Engine.Objects.Count(g => g.name == name); }

	[Fact]
	public void MapShowsStarsPathsAndUnlocksTheNextNode()
	{
		// Intro and Level1 are stored as played, and levelCompleted marks Level1 as just finished,
		// so the map plays its unlock sequence on loading.
		GameData.StoreStars("Intro", 0, 10);
		GameData.StoreStars("Level1", 2, 10);
		Config.levelCompleted = "Level1";
		Load("LevelSelectionN");
		Engine.Run(4);
		Assert.Equal("2", Find("StarsLevel1").GetComponent<Text>().text);
		// Paths are drawn with both enabled and disabled pieces.
		Assert.True(Count("RutaEnabled(Clone)") > 0);
		Assert.True(Count("RutaDisabled(Clone)") > 0);
		Assert.Contains("[audio] effect Anillo2", Output);
		Assert.Contains("[audio] effect Punto1", Output);
		// The map clears levelCompleted once it has used it.
		Assert.Null(Config.levelCompleted);
		Assert.False(Find("MenuCubeDBonusR").activeSelf);
		// Level2 is playable and never played: it blinks.
		SpriteRenderer level2 = Find("MenuCubeDLevel2").GetComponent<SpriteRenderer>();
		float alpha = level2.color.a;
		Engine.Run(0.4f);
		Assert.NotEqual(alpha, level2.color.a);
		// LevelP1 is drawn at half alpha.
		Assert.Equal(0.5f, Find("MenuCubeDLevelP1").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(Config.CREDIT_INITIAL + "", Find("CreditsTextT").GetComponent<Text>().text);
		Assert.False(Find("CreditsImageP").activeSelf);
	}

	[Fact]
	public void MapButtonsUnlockAndSwitchWorlds()
	{
		Load("LevelSelectionN");
		Engine.Run(2);
		// With no stars stored for Level1, touching Level2 stays on the map.
		Touch("MenuCubeDLevel2");
		Engine.Run(2);
		Assert.Equal("LevelSelectionN", Scene);
		Load("Wellcome");
		Engine.Run(9);
		// UNLOCK sets UNLOCK_ALL_LEVELS, after which MENU_MAP2 opens the world-two map.
		Touch("UNLOCK");
		Assert.True(Config.UNLOCK_ALL_LEVELS);
		Assert.Contains("[audio] effect Discover", Output);
		Touch("MENU_MAP2");
		Engine.Run(1);
		Assert.Equal("LevelSelectionMundo2", Scene);
		Load("LevelSelectionN");
		Engine.Run(1);
		Touch("MUNDO2");
		Engine.Run(1);
		Assert.Equal("LevelSelectionMundo2", Scene);
		// The Mundo3 image stays hidden until Dragon has stars; after one star is stored for
		// Dragon, a reload of the world-two map shows it.
		Assert.False(Find("Mundo3").GetComponent<Image>().enabled);
		GameData.StoreStars("Dragon", 1, 10);
		Touch("BACK");
		Engine.Run(1);
		Assert.Equal("LevelSelectionN", Scene);
		Load("LevelSelectionMundo2");
		Engine.Run(1);
		Assert.True(Find("Mundo3").GetComponent<Image>().enabled);
	}

	[Fact]
	public void MenuCubeShowsItsStarsAndWorldTwoStaysLocked()
	{
		GameData.StoreStars("BonusR", 2, 10);
		Load("Wellcome");
		Engine.Run(9);
		// With only BonusR stored, world two stays locked and MENU_MAP2 leaves the scene on
		// Wellcome.
		Touch("MENU_MAP2");
		Engine.Run(1);
		Assert.Equal("Wellcome", Scene);
		Touch("MENU_MAP1");
		// After both map buttons have been touched, Output holds exactly two Anillo3 effects.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Output, "effect Anillo3").Count);
		Engine.Run(1);
		Assert.Equal("LevelSelectionN", Scene);
		Engine.Run(1);
		// For BonusR's 2 stars the MenuCube shows the second star sprite but not the third.
		Assert.True(Find("estrella2").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Find("estrella3").GetComponent<SpriteRenderer>().enabled);
		// The MenuCube loads its level at once, with no wait: BonusR from world one, ExpFire from
		// world two.
		Touch("MenuCube");
		Assert.Equal("BonusR", Scene);
		Load("LevelSelectionMundo2");
		Touch("MenuCube");
		Assert.Equal("ExpFire", Scene);
	}

	[Fact]
	public void TouchingAPlayableNodeFadesIntoTheLevelOrItsTutorial()
	{
		GameData.StoreStars("Intro", 0, 10);
		GameData.StoreStars("Level1", 1, 10);
		// Switches to EASY, which is why Level2 later loads as Level2Easy.
		LevelConfig.ChangeDifficulty();
		Load("LevelSelectionN");
		Engine.Run(2);
		Touch("MenuCubeDLevel1");
		// Level1 goes through Tutorial1 with nextLevel set to Level1, and its sound volume is
		// still 1 halfway through.
		Engine.Run(0.5f);
		Assert.Equal(1f, Find("Sound").GetComponent<AudioSource>().volume);
		Engine.Run(0.5f);
		Assert.Equal("Tutorial1", Scene);
		Assert.Equal("Level1", Config.nextLevel);

		Load("LevelSelectionN");
		Engine.Run(2);
		Touch("MenuCubeDLevel2");
		Engine.Run(0.5f);
		Assert.Equal("LevelSelectionN", Scene);
		// For Level2 the sound fades below 0.6 while still on the map, then Level2Easy loads at
		// one second with MusicLevel looping.
		Assert.True(Find("Sound").GetComponent<AudioSource>().volume < 0.6f);
		Engine.Run(0.5f);
		Assert.Equal("Level2Easy", Scene);
		Assert.Contains("[audio] play MusicLevel (loop)", Output);
	}

	[Fact]
	public void TutorialSlidesAndGoesOnToTheChosenLevel()
	{
		Config.nextLevel = "Level1";
		LevelConfig.LoadLevel("Tutorial1");
		Engine.Run(2);
		Assert.Equal(0f, Find("TutorialCentro").transform.position.y, 2);
		// One touch slides the centre panel from y 0 to -60 and the left panel to 60; Continuar
		// then loads nextLevel.
		Touch("SistemaTutorial");
		Engine.Run(1);
		Assert.Equal(-60f, Find("TutorialCentro").transform.position.y, 2);
		Assert.Equal(60f, Find("TutorialIzquierdo").transform.position.y, 2);
		Touch("Continuar");
		Engine.Run(1);
		Assert.Equal("Level1", Scene);
	}

	[Fact]
	public void FinishingTheIntroStoresItAndReturnsToTheMap()
	{
		LevelConfig.LoadLevel("Intro");
		Engine.Run(2);
		// Finishing the Intro stores 0 stars for it, returns to the map without setting
		// levelCompleted, and prints "Just completed" only the first time.
		Find("Continuar").SendMessage("TutorialToLevel");
		Engine.Step();
		Assert.Equal("LevelSelectionN", Scene);
		Assert.Equal(0, GameData.GetStars("Intro"));
		Assert.Null(Config.levelCompleted);
		Assert.Contains("Just completed", Output);

		Find("Home").SendMessage("GoToIntro");
		Assert.Equal("Intro", Scene);
		Engine.Run(1);
		Find("Continuar").SendMessage("TutorialToLevel");
		Engine.Step();
		Assert.Single(Regex.Matches(Output, "Just completed"));
	}

	[Fact]
	public void OutOfCreditsPopupCountsDownAndTheAdRefills()
	{
		GameData.StoreStars("Intro", 0, 10);
		GameData.SetCredits(0);
		Load("LevelSelectionN");
		Engine.Run(2);
		// With zero credits, touching Intro stays on the map and opens the popup with a countdown
		// of 04:xx or 05:xx.
		Touch("MenuCubeDIntro");
		Engine.Run(1);
		Assert.Equal("LevelSelectionN", Scene);
		Assert.NotNull(Find("TimerToCredits"));
		Assert.Equal("WAIT", Find("TimerToCreditsLText").GetComponent<Text>().text);
		Assert.Equal("WATCH AN AD", Find("RewardButtonText").GetComponent<Text>().text);
		Assert.Matches("0[45]:[0-9][0-9]", Find("TimerToCredits").GetComponent<Text>().text);
		// A second touch does not open a second popup.
		Touch("MenuCubeDIntro");
		Assert.Single(Engine.Objects, g => g.name == "TimerToCredits");

		// The rewarded ad adds CREDIT_INCREMENT credits and enables HemeraActiva.
		Find("RewardButton").SendMessage("ShowRewardedAd");
		Assert.Equal(Config.CREDIT_INCREMENT, GameData.GetCredits());
		Assert.True(Find("HemeraActiva").GetComponent<Image>().enabled);
		// The countdown running out after the reward adds nothing more.
		PlayerPrefs.SetString("time_out_of_credits", System.DateTime.Now.AddSeconds(-Config.CREDIT_RENEW_TIME - 5).ToBinary() + "");
		Engine.Step();
		Assert.Equal(Config.CREDIT_INCREMENT, GameData.GetCredits());
		Engine.Run(1.1f);
		Assert.Null(Find("TimerToCredits"));
		Assert.Contains("[analytics] AddFinished", Output);
	}

	[Fact]
	public void PopupRefillsWhenTheTimeRunsOutAndCloses()
	{
		GameData.SetCredits(0);
		// The countdown started CREDIT_RENEW_TIME - 2 seconds ago, so 2 seconds of it are left.
		PlayerPrefs.SetString("time_out_of_credits", System.DateTime.Now.AddSeconds(-Config.CREDIT_RENEW_TIME + 2).ToBinary() + "");
		Load("LevelSelectionN");
		Engine.Run(1);
		Assert.True(VisualUtils.CreditsPopupCheck());
		Engine.Step();
		Assert.False(Find("HemeraActiva").GetComponent<Image>().enabled);
		// Sleeps 3 real seconds because this countdown reads DateTime.Now and not the engine
		// clock; two steps later the credits have been refilled and the countdown text is hidden.
		System.Threading.Thread.Sleep(3000);
		Engine.Step(2);
		Assert.Equal(Config.CREDIT_INCREMENT, GameData.GetCredits());
		Assert.True(Find("HemeraActiva").GetComponent<Button>().interactable);
		Assert.False(Find("TimerToCredits").GetComponent<Text>().enabled);
		// Close removes the popup at once.
		Find("RewardButton").SendMessage("Close");
		Assert.Null(Find("TimerToCredits"));
	}
}
