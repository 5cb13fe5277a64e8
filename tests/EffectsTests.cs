/*
 * Tests for visual effects, the camera and per-level setup, each loading a level or placing
 * prefabs and then advancing the clock with Engine.Step or Engine.Run before checking the scene.
 * Results are read through Find, Count, the camera script held in Utils, and the captured Output
 * of audio and analytics lines. Camera state such as targetZoom carries from one call to the next
 * within a test, so the order of the camera calls matters. Each test starts with
 * LevelConfig.LoadLevel, and Random.InitState is set first wherever a result depends on random
 * values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Effects, the camera and LevelSpecifics.</summary>
public class EffectsTests : GameTest
{
	/// <summary>
	/// Compares the name exactly, so prefab copies named "X(Clone)" are not counted under "X".
	/// </summary>
	static int Count(string name) { return Engine.Objects.Count(g => g.name == name); }
	/// <summary>
	/// The CameraMovement script that Utils holds; the camera test drives and reads targetZoom
	/// through it.
	/// </summary>
	static CameraMovement Camera { get { return Utils.CameraMScript; } }

	[Fact]
	public void PooledEffectsAreReusedAndTheOthersEndOnTime()
	{
		LevelConfig.LoadLevel("Level1");
		// After one step the level already holds one ExplosionCruzAzul and a PolillaRay clone.
		Engine.Step();
		Assert.Equal(1, Count("ExplosionCruzAzul"));
		Assert.NotNull(Find("PolillaRay(Clone)"));
		// The first explosion is still playing, so this call adds a second copy and the count goes
		// from 1 to 2.
		VisualUtils.CreateExplosion("ExplosionCruzAzul", Vector3.zero);
		Engine.Step();
		Assert.Equal(2, Count("ExplosionCruzAzul"));
		// After 1.1 seconds both copies have finished, so the next CreateExplosion reuses one of
		// them and the count stays at 2.
		Engine.Run(1.1f);
		VisualUtils.CreateExplosion("ExplosionCruzAzul", Vector3.one);
		Assert.Equal(2, Count("ExplosionCruzAzul"));

		// These three prefabs are not counted as a pool; each must remove itself after its own
		// lifetime.
		Object.Instantiate(Resources.Load("Credit"));
		Object.Instantiate(Resources.Load("Llama"), Vector3.zero, Quaternion.identity);
		Object.Instantiate(Resources.Load("BigExplosion"), Vector3.zero, Quaternion.identity);
		Engine.Run(0.6f);
		Assert.Null(Find("Credit(Clone)"));
		// At 0.6 seconds the Llama is still there with an x scale of about 1, compared to one
		// decimal place.
		Assert.Equal(1f, Find("Llama(Clone)").transform.localScale.x, 1);
		Engine.Run(1);
		Assert.Null(Find("Llama(Clone)"));
		// At 1.6 seconds the Llama is gone but BigExplosion is not; it is only checked as gone
		// after a total of 8.1 seconds (0.6 + 1 + 6.5).
		Assert.NotNull(Find("BigExplosion(Clone)"));
		Engine.Run(6.5f);
		Assert.Null(Find("BigExplosion(Clone)"));
	}

	[Fact]
	public void ShootingStarRecyclesBehindThePlayer()
	{
		LevelConfig.LoadLevel("Level2");
		Engine.Step();
		Transform star = Find("EstrellaFugaz").transform;
		Assert.True(star.GetComponent<EstrellaFugaz>().isInUse);
		Engine.Run(15);
		// After 15 seconds the star has travelled to an x between -55 and -45.
		Assert.InRange(star.position.x, -55f, -45f);
		Engine.Run(15.1f);
		Vector3 player = Find("Player").transform.position;
		// After another 15.1 seconds it has been placed again relative to the player: 57 to 60.5
		// units behind on x and exactly 40 units further on z, to zero decimals.
		Assert.InRange(star.position.x - player.x, -60.5f, -57f);
		Assert.Equal(40f, star.position.z - player.z, 0);
	}

	[Fact]
	public void PitaStandsOnItsPlanetAndPopsItsChildren()
	{
		// A fixed seed gives the same random values on every run, so the 600-step loop below ends
		// the same way each time.
		Random.InitState(3);
		LevelConfig.LoadLevel("Level1");
		Engine.Step();
		Transform pita = Find("Pita").transform, planet = Find("Planeta2").transform;
		// The Pita rests on the surface: the distance between the two centres equals half of each
		// GetWorldUnits size added together, to three decimals.
		Assert.Equal(planet.GetWorldUnits() / 2 + pita.GetWorldUnits() / 2, Vector3.Distance(pita.position, planet.position), 3);
		Assert.True(pita.up == (pita.position - planet.position).normalized);
		bool popped = false;
		// Steps at most 600 frames and stops at the first frame on which any direct child of the
		// Pita is active.
		for (int i = 0; i < 600 && !popped; i++) {
			Engine.Step();
			popped = pita.Cast<Transform>().Any(c => c.gameObject.activeSelf);
		}
		Assert.True(popped);
		Assert.Equal(-10, Find("Trail").GetComponent<TrailRenderer>().sortingOrder);
		Assert.Equal("Background", Find("Estrellas").GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(2, Find("Estrellas").GetComponent<Renderer>().sortingOrder);
	}

	[Fact]
	public void CameraZoomsFlashesAndTurnsOnRequest()
	{
		LevelConfig.LoadLevel("Level1");
		Engine.Run(3);
		float zoom = Camera.targetZoom;
		Camera.ZoomIn();
		// ZoomIn raises the zoom by 0.1, and ZoomFactor on the camera script already holds the new
		// value when it is read straight after the call.
		Assert.Equal(zoom + 0.1f, Utils.CameraScript.ZoomFactor, 3);
		Camera.ZoomOut();
		Assert.Equal(zoom, Camera.targetZoom, 3);
		// DetailZoom toggles: the first call sets the zoom to 2 and keeps the camera still while
		// the player runs, and the second call returns to the zoom saved before.
		Camera.DetailZoom();
		Assert.Equal(2f, Camera.targetZoom);
		Vector3 still = Camera.transform.position;
		Hold(1300, 1500, 0.5f);
		Assert.Equal(still, Camera.transform.position);
		Camera.DetailZoom();
		Assert.Equal(zoom, Camera.targetZoom, 3);

		Camera.SetTargetZoom(1.5f);
		// With a target of 1.5, CameraArea(true) gives 1.2 and CameraArea(false) brings back 1.5;
		// ZOOM_OUT mode then sets 1.
		Camera.CameraArea(true);
		Assert.Equal(1.2f, Camera.targetZoom);
		Camera.CameraArea(false);
		Assert.Equal(1.5f, Camera.targetZoom);
		Camera.SetCameraMode(true, CameraMovement.Mode.ZOOM_OUT);
		Assert.Equal(1f, Camera.targetZoom);
		Camera.SetCameraMode(false, CameraMovement.Mode.ROTATE);
		Camera.MoveCamera(new Vector3(0, 5, 0));
		// MoveCamera places the camera at an offset from the player, so an offset of 5 on y puts
		// it 5 above the player, to three decimals.
		Assert.Equal(Find("Player").transform.position.y + 5, Camera.transform.position.y, 3);

		Material quad = Find("QuadgroundQuad").GetComponent<MeshRenderer>().material;
		Camera.Flash();
		// Ten steps after Flash the background quad is tinted, and two seconds later it is white
		// again.
		Engine.Step(10);
		Assert.NotEqual(Color.white, quad.color);
		Engine.Run(2);
		Assert.Equal(Color.white, quad.color);
		Random.InitState(1);
		VisualUtils.ChangeBackgroundColor();
		// The colour is compared as Color32 and may be any of these four, so the test does not
		// depend on which one the seed picks.
		Assert.Contains((Color32)quad.color, new[] { new Color32(255, 255, 255, 255), new Color32(54, 230, 255, 255), new Color32(73, 210, 255, 255), new Color32(255, 168, 58, 255) });

		// Rotate mode turns the camera to the player's planet side.
		Hold(1300, 1500, 1.5f);
		Engine.Run(2);
		Assert.NotEqual(0f, Find("MainCamera").transform.eulerAngles.z);

		// A scene with no background still has a camera that follows the player.
		LevelConfig.LoadLevel("Level1");
		// Untagging Background makes the level run without a background object.
		Find("Background").tag = "Untagged";
		Engine.Run(3);
		Hold(1300, 1500, 1.5f);
		Engine.Run(1);
		Assert.True(Vector3.Distance(Camera.transform.position.IgnoreZ(), Find("Player").transform.position.IgnoreZ()) < 2);
	}

	[Fact]
	public void LevelSpecificsSetTheLevelUpByEnvironment()
	{
		LevelConfig.LoadLevel("Level3");
		Engine.Run(2.5f);
		// Level3 lowers the zoom to 1.2 or less within 2.5 seconds.
		Assert.True(Camera.targetZoom <= 1.2f);
		Assert.Contains("[audio] play MusicLevel2 (loop)", Output);

		LevelConfig.LoadLevel("ExpFire");
		Engine.Step();
		Assert.False(Find("Llama").transform.GetChild(0).gameObject.activeSelf);

		LevelConfig.LoadLevel("BonusR");
		Engine.Step();
		// BonusR starts with ZoomFactor near 0.6, targets 1.6 a second later, and has detached its
		// Background from any parent.
		Assert.Equal(0.6f, Utils.CameraScript.ZoomFactor, 1);
		Engine.Run(1);
		Assert.Equal(1.6f, Camera.targetZoom);
		Assert.Null(Find("Background").transform.parent);

		LevelConfig.LoadLevel("Dragon");
		Engine.Run(1);
		// In Dragon the temple animator first runs at 0.01 with the camera near the Boss; by 4.5
		// seconds the animator is back at speed 1, and by 10.5 seconds the camera is back on the
		// player.
		Assert.Equal(0.01f, Find("Templo_entrada").GetComponent<Animator>().speed);
		Assert.True(Vector3.Distance(Camera.transform.position.IgnoreZ(), Find("Boss").transform.position.IgnoreZ()) < 5);
		Assert.Contains("[audio] play MusicBoss2 (loop)", Output);
		Engine.Run(3.5f);
		Assert.Equal(1f, Find("Templo_entrada").GetComponent<Animator>().speed);
		Engine.Run(6);
		Assert.True(Vector3.Distance(Camera.transform.position.IgnoreZ(), Find("Player").transform.position.IgnoreZ()) < 5);
	}

	[Fact]
	public void HudFpsShowsInDebugAndReportsItsAverage()
	{
		// All three flags are set before loading so that the level reads them at start-up.
		Config.DEBUG = Config.DEBUG_HUD_FPS = Config.DEBUG_FORCE_30_FPS = true;
		LevelConfig.LoadLevel("Level1");
		Engine.Run(1);
		Assert.Equal("60 FPS", Find("FPS").GetComponent<Text>().text);
		Assert.Equal("Level1", Find("LevelName").GetComponent<Text>().text);
		Assert.Equal(30, Application.targetFrameRate);
		Find("PauseButton").SendMessage("Pause");
		Engine.Step(30);
		Find("PauseButton").SendMessage("Play");
		Engine.Run(1);
		Assert.Equal("60 aFPS D:0", Find("Velocity").GetComponent<Text>().text);
		// Leaving the level after about 33 seconds reports AverageFPS once; 31 seconds on the map
		// and then a load of Wellcome add no second report.
		Engine.Run(30);
		LevelConfig.LoadLevel("LevelSelectionN");
		Assert.Contains("[analytics] AverageFPS level=World 1 - Level1", Output);
		Engine.Run(31);
		LevelConfig.LoadLevel("Wellcome");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "AverageFPS"));
	}

	[Fact]
	public void PlatformerDriftsRightFallsRollsAndLands()
	{
		LevelConfig.LoadLevel("LevelP1");
		Engine.Run(0.5f);
		Player player = Find("Player").GetComponent<Player>();
		// LevelP1 starts in ROLL and has settled into PLANET by one second.
		Assert.Equal(PStatus.ROLL, player.GetStatus());
		Engine.Run(0.5f);
		Assert.Equal(PStatus.PLANET, player.GetStatus());
		float x = player.transform.position.x;
		Engine.Run(1);
		// On the ground the player moves about 4 units right in one second, to zero decimals, with
		// its target kept 10 units to its right.
		Assert.Equal(x + 4, player.transform.position.x, 0);
		Assert.Equal(player.transform.position + Vector3.right * 10, player.GetTarget());
		float y = player.transform.position.y;
		// A 0.2 second hold at (768, 1000) lifts the player more than 2 units; within 5 seconds it
		// lands again at the same y, to one decimal.
		Hold(768, 1000, 0.2f);
		Assert.Equal(PStatus.JUMPING, player.GetStatus());
		Assert.True(player.transform.position.y > y + 2);
		Engine.Run(5);
		Assert.Equal(PStatus.PLANET, player.GetStatus());
		Assert.Equal(y, player.transform.position.y, 1);
	}
}
