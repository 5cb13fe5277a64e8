/*
 * Tests for the welcome screen, each loading Wellcome, waiting for its intro sequence (9 seconds
 * where buttons are touched), and then touching or messaging named objects. Results are read from
 * Config flags, GameData, PlayerPrefs, the colours and enabled states of sprites, and the captured
 * Output of audio, cloud, social and dialog lines. Cloud values are set through iCloudManager
 * before the load, because the merge happens as the screen starts. A few tests turn on
 * Config.DEBUG or UNLOCK_ALL_LEVELS first, as some buttons act only then.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The welcome screen and what its buttons do.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void StartFadesInSignsInOnceAndMergesTheCloud()
	{
		// The local and cloud values disagree: Level1 is stored only locally (2), Level2 only in
		// the cloud (3), and Level3 as 3 locally and 1 in the cloud.
		PlayerPrefs.SetInt("Level1_starsX", 2);
		iCloudManager.instance.setFloat("Level2_starsX", 3);
		PlayerPrefs.SetInt("Level3_starsX", 3);
		iCloudManager.instance.setFloat("Level3_starsX", 1);
		Load("Wellcome");
		Engine.Run(0.5f);
		// The banner text starts invisible at 0.5 seconds, and by 2 seconds the camera fade is
		// clear and the banner is fully shown.
		Assert.Equal(0f, Find("BannerText").GetComponent<Text>().canvasRenderer.GetAlpha());
		Engine.Run(1.5f);
		Assert.Equal(0f, Find("iTween Camera Fade").GetComponent<iTween.CameraFade>().alpha);
		Assert.Equal(1f, Find("BannerText").GetComponent<Text>().canvasRenderer.GetAlpha());
		// After the merge Level1 = 2 is written to the cloud, Level2 = 3 is taken from it, and
		// Level3 keeps the higher 3.
		Assert.Contains("[icloud] Level1_starsX = 2", Output);
		Assert.Equal(3, PlayerPrefs.GetInt("Level2_starsX"));
		Assert.Contains("[icloud] Level3_starsX = 3", Output);
		// The reported total is 2 + 3 + 3 = 8 stars.
		Assert.Contains("[social] score 8 reported to LEADERBOARD_ID_NORMAL", Output);
		Load("Wellcome");
		Engine.Run(1);
		// A second load signs in no more and makes no second backup.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "signed in"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "Create Backup"));
	}

	[Fact]
	public void MenuPanelsSlideInOnTouchWithTotalsLockAndCredits()
	{
		// The credits start at 0 and become CREDIT_INCREMENT once the screen has loaded.
		PlayerPrefs.SetInt("credits", 0);
		GameData.StoreStars("Level3", 2, 30);
		Load("Wellcome");
		Engine.Run(1);
		Assert.True(Find("lock").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-65f, Find("PanelIzquierdo").transform.position.x);
		// The panels stay at -65 until COLAPSAR is touched; 1.5 seconds later they sit at -16 and
		// 16.
		Touch("COLAPSAR");
		Engine.Run(1.5f);
		Assert.Equal(-16f, Find("PanelIzquierdo").transform.position.x, 2);
		Assert.Equal(16f, Find("PanelDerecho").transform.position.x, 2);
		// World two's total shows the 2 stars stored for Level3.
		Assert.Equal("2", Find("TextWorld2").GetComponent<Text>().text);
		Assert.Equal(Config.CREDIT_INCREMENT, GameData.GetCredits());
		Assert.True(Find("Button_OFF").GetComponent<Button>().interactable);
		Assert.Contains("[analytics] AndroidOldVersion", Output);
		Assert.False(Find("Nombre").activeSelf);
	}

	[Fact]
	public void PanelsSlideInByThemselvesAndLockOpensWithLevelP1()
	{
		GameData.StoreStars("LevelP1", 0, 30);
		Load("Wellcome");
		// With no touch, the panels are still at -65 at 7.5 seconds and in place by 9.5 seconds.
		Engine.Run(7.5f);
		Assert.Equal(-65f, Find("PanelIzquierdo").transform.position.x);
		Engine.Run(2);
		Assert.Equal(-16f, Find("PanelIzquierdo").transform.position.x, 2);
		// A stored result for LevelP1 is enough to hide the lock.
		Assert.False(Find("lock").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void DifficultyButtonsSwitchAndLabelInTheSystemLanguage()
	{
		// The Spanish UI culture gives Spanish labels; the label names the difficulty that is not
		// selected.
		CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
		Load("Wellcome");
		Engine.Run(9);
		Assert.Equal("DIFÍCIL", Find("BotonDificultadText").GetComponent<Text>().text);
		Touch("BotonEasy");
		Assert.Equal(Difficulty.EASY, LevelConfig.GetDifficulty());
		Assert.True(Find("BotonEasy").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Find("BotonNormal").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("NORMAL", Find("BotonDificultadText").GetComponent<Text>().text);
		// Touching BotonEasy again keeps EASY instead of toggling, while BotonDificultad switches
		// to the other difficulty.
		Touch("BotonEasy");
		Assert.Equal(Difficulty.EASY, LevelConfig.GetDifficulty());
		Touch("BotonDificultad");
		Assert.Equal(Difficulty.NORMAL, LevelConfig.GetDifficulty());
		Assert.Equal("DIFÍCIL", Find("BotonDificultadText").GetComponent<Text>().text);
		Assert.True(Find("BotonNormal").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Find("BotonEasy").GetComponent<SpriteRenderer>().enabled);
		// DIFFICULTY toggles back to EASY and turns red.
		Touch("DIFFICULTY");
		Assert.Equal(Difficulty.EASY, LevelConfig.GetDifficulty());
		Assert.Equal(Color.red, Find("DIFFICULTY").GetComponent<SpriteRenderer>().color);
		// In EASY a level with a 60 second limit gets 70 seconds.
		Assert.Equal(70, new LevelInfo("X", 1, 1, 60).GetTime());
		LevelConfig.LoadLevel("Level2");
		// The Easy scene is loaded, but the level name is still reported without the suffix.
		Assert.Equal("Level2Easy", Scene);
		Assert.Equal("Level2", LevelConfig.GetActualLevelName());
	}

	[Fact]
	public void SoundButtonsCycleAndRecolour()
	{
		Load("Wellcome");
		Engine.Run(9);
		// BotonSonido cycles through three states: music off with effects on, both off, then both
		// on again.
		Touch("BotonSonido");
		Assert.False(Config.musicOn);
		Assert.True(Config.fxOn);
		Assert.Contains("[audio] stop MusicMenu", Output);
		Assert.Equal(new Color(0.79f, 0.37f, 0.2f), Find("MusicIcon").GetComponent<SpriteRenderer>().color);
		Touch("BotonSonido");
		Assert.False(Config.fxOn);
		Touch("BotonSonido");
		Assert.True(Config.musicOn && Config.fxOn);
		Assert.Equal(Color.white, Find("FxIcon").GetComponent<SpriteRenderer>().color);

		Touch("MUSIC");
		Assert.False(Config.musicOn);
		// MUSIC dims its icon to 0.2 alpha when off; turning it back on plays MusicMenu once more.
		Assert.Equal(new Color(1, 1, 1, 0.2f), Find("MUSIC").GetComponent<SpriteRenderer>().color);
		int plays = System.Text.RegularExpressions.Regex.Matches(Output, "play MusicMenu").Count;
		Touch("MUSIC");
		Assert.Equal(plays + 1, System.Text.RegularExpressions.Regex.Matches(Output, "play MusicMenu").Count);
		Touch("FX");
		Assert.False(Config.fxOn);
		// SOUND turns the effects on and leaves the music off.
		Touch("SOUND");
		Assert.True(Config.fxOn);
		Assert.False(Config.musicOn);
		Assert.Equal(Color.white, Find("SOUND").GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void LeaderboardShowsTheBoardAndMilestonesFireOnce()
	{
		Load("Wellcome");
		Engine.Run(9);
		Touch("LEADERBOARD");
		Assert.Contains("LEADERBOARD_ID_NORMAL: 0", Output);
		// Four levels with 3 stars give four THREE_STARS reports, and STARS_10 fires once as the
		// total goes from 9 to 12.
		foreach (string level in new[] { "Level1", "Level2", "LevelP1", "BonusR" }) GameData.StoreStars(level, 3, 10);
		// Storing Level1 again with 3 stars and a better time repeats neither achievement.
		GameData.StoreStars("Level1", 3, 9);
		// The space after the id keeps the match to this exact id and not longer ids that begin
		// with it.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "ACHIEVEMENT_ID_STARS_10 "));
		Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(Output, "ACHIEVEMENT_ID_THREE_STARS ").Count);
		LevelConfig.ChangeDifficulty();
		// In EASY the score goes to the easy board.
		GameData.StoreStars("Level1", 1, 9);
		Assert.Contains("[social] score 1 reported to LEADERBOARD_ID_EASY", Output);
	}

	[Fact]
	public void DeleteCloudAsksAndOnlyYesResets()
	{
		Load("Wellcome");
		Engine.Run(9);
		GameData.StoreStars("Level1", 2, 10);
		// Without DEBUG and UNLOCK_ALL_LEVELS the button shows no dialog.
		Touch("DELETE_CLOUD");
		Assert.DoesNotContain("[dialog]", Output);
		Config.DEBUG = Config.UNLOCK_ALL_LEVELS = true;
		Touch("DELETE_CLOUD");
		Assert.Contains("[dialog]", Output);
		// NO keeps the stored stars; YES resets Level1 to -1 in the save and in the cloud.
		Assert.True(IOSDialog.Answer(IOSDialogResult.NO));
		Assert.Equal(2, GameData.GetStars("Level1"));
		Touch("DELETE_CLOUD");
		Assert.True(IOSDialog.Answer(IOSDialogResult.YES));
		Assert.Equal(-1, GameData.GetStars("Level1"));
		Assert.Contains("[icloud] Level1_starsX = -1", Output);
		// No dialog is open any more, so Answer returns false.
		Assert.False(IOSDialog.Answer(IOSDialogResult.YES));
	}

	[Fact]
	public void SecretsAndDebugButtons()
	{
		Load("Wellcome");
		Engine.Run(9);
		// The order 1, 2, 1, 3 does not open the secret panel; 1, 2, 1, 2, 3 does.
		foreach (string id in new[] { "1", "2", "1", "3" }) Find("Pascua").SendMessage("Pascua", id);
		Assert.False(Find("SecretoPanel").activeSelf);
		foreach (string id in new[] { "1", "2", "1", "2", "3" }) Find("Pascua").SendMessage("Pascua", id);
		Assert.True(Find("SecretoPanel").activeSelf);
		Touch("SECRET");
		Assert.True(Find("SecretChild").activeSelf);
		Assert.True(Find("InDevelopmentPanel").activeSelf);
		// DEBUG turns on both DEBUG and DEBUG_HUD_FPS and marks itself red.
		Touch("DEBUG");
		Assert.True(Config.DEBUG && Config.DEBUG_HUD_FPS);
		Assert.Equal(Color.red, Find("DEBUG").GetComponent<SpriteRenderer>().color);
		Touch("DEBUG_FORCE_30_FPS");
		Assert.True(Config.DEBUG_FORCE_30_FPS);
		// ExitGame asks the engine to quit.
		Find("Button_OFF").SendMessage("ExitGame");
		Assert.True(Engine.QuitRequested);
	}
}
