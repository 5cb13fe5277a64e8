using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs the game loads, built in code with exactly the objects, names, tags,
/// components, children and inspector fields its scripts look up. Art stays blank.
/// </summary>
public static class Scenes {

	const float MENU_VIEW = 32f;

	/// <summary>
	/// Registers every scene the code loads and every prefab it loads.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Wellcome", Wellcome);
		Engine.RegisterScene("LevelSelectionN", () => Map(1));
		Engine.RegisterScene("LevelSelectionMundo2", () => Map(2));
		Engine.RegisterScene("Intro", () => Level("Intro"));
		foreach (string level in LevelConfig.GetAllLevels()) {
			string name = level;
			Engine.RegisterScene(name, () => Level(name));
			string easy = LevelConfig.GetLevelInfo(name).GetEasyVersion();
			if (easy != null) {
				Engine.RegisterScene(easy, () => Level(name));
			}
		}
		Engine.RegisterScene("AdOrWaitPopUp", AdOrWaitPopUp);
		Engine.RegisterScene("Tutorial1", () => Tutorial("1"));
		Engine.RegisterScene("Tutorial2", () => Tutorial("2"));
		Engine.RegisterScene("Creditos", () => Ending("Creditos"));
		Engine.RegisterScene("Final", () => Ending("Final"));

		Engine.RegisterPrefab("Credit", () => Obj("Credit", null, 0, 0, typeof(SpriteRenderer), typeof(Credit)));
		Engine.RegisterPrefab("BigExplosion", () => Obj("BigExplosion", null, 0, 0, typeof(ParticleSystem), typeof(Explosion)));
		Engine.RegisterPrefab("EnemyPlant", () => Obj("EnemyPlant", null, 0, 0, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("PolillaRay", () => Shot("PolillaRay", typeof(PlasmaRay)));
		Engine.RegisterPrefab("Spore", () => Shot("Spore", typeof(Spore)));
		Engine.RegisterPrefab("Bullet", () => Shot("Bullet", typeof(Bullet)));
		Engine.RegisterPrefab("EstrellaFugaz", () => Obj("EstrellaFugaz", null, 0, 0, typeof(SpriteRenderer), typeof(EstrellaFugaz)));
		foreach (string name in new[] { "ExplosionCruzRoja", "ExplosionCruzAzul", "ExplosionTrianguloAmarillo",
				"ExplosionTrianguloAzul", "ExplosionTrianguloRojo", "PropulsorExplosion" }) {
			string n = name;
			Engine.RegisterPrefab(n, () => Obj(n, null, 0, 0, typeof(ParticleSystem)));
		}
		Engine.RegisterPrefab("RutaEnabled", () => Obj("RutaEnabled", null, 0, 0, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("RutaDisabled", () => Obj("RutaDisabled", null, 0, 0, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("Llama", () => {
			GameObject llama = Obj("Llama", null, 0, 0, typeof(SpriteRenderer), typeof(LlamaMov));
			Obj("Fuego", llama.transform, 0, 0, typeof(ParticleSystem));
			return llama;
		});
	}

	#region scenes

	/// <summary>
	/// Main menu: the two panels of SistemaBotones with the world buttons, the difficulty and sound
	/// buttons, the menu buttons, the banner under the menu camera and the sign-in and cloud objects.
	/// </summary>
	static void Wellcome() {
		Transform canvas = Canvas(MenuCamera());
		Common();

		GameObject off = UiButton("Button_OFF", canvas, 20, 28);
		off.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		off.GetComponent<Button>().interactable = false;
		// The banner: GetConfigurableText slides it, HidePannel reaches it through CameraMenu.
		GameObject banner = UiButton("Banner", canvas, 0, 0);
		banner.AddComponent<GetConfigurableText>();
		Label("BannerText", banner.transform, 0, 0, "");
		UiButton("Pascua", canvas, -20, 28);

		SistemaBotones sistema = Obj("SistemaBotones", null, 0, 0).AddComponent<SistemaBotones>();
		Transform s = sistema.transform;
		sistema.izquierdo = Sprite("PanelIzquierdo", s, -65, 3);
		sistema.derecho = Sprite("PanelDerecho", s, 65, 3);
		sistema.boton = Button("COLAPSAR", MenuButton.MenuButtonType.COLAPSAR, s, 0, -2).gameObject;
		sistema.boton.GetComponent<BoxCollider>().size = new Vector3(8, 8, 1);
		sistema.nombre = Sprite("Nombre", s, 0, 20);
		Label("NombreText", sistema.nombre.transform, 0, 0, "PLANETS");

		Transform left = sistema.izquierdo.transform, right = sistema.derecho.transform;
		Button("MENU_MAP1", MenuButton.MenuButtonType.MENU_MAP1, left, 0, 8);
		Label("TextWorld1", left, 0, 4, "");
		Dificultad("BotonNormal", Difficulty.NORMAL, false, left, -4, -6);
		Dificultad("BotonEasy", Difficulty.EASY, false, left, 4, -6);
		Button("MENU_MAP2", MenuButton.MenuButtonType.MENU_MAP2, right, 0, 8);
		Sprite("lock", right, 0, 8).transform.localPosition = new Vector3(0, 8, -1);
		Label("TextWorld2", right, 0, 4, "");
		Dificultad("BotonDificultad", Difficulty.NORMAL, true, right, 0, -6);

		BotonSonido sonido = Touchable("BotonSonido", null, -18, -24).AddComponent<BotonSonido>();
		sonido.fxObject = Sprite("FxIcon", sonido.transform, -1, 0);
		sonido.musicObject = Sprite("MusicIcon", sonido.transform, 1, 0);
		Button("MUSIC", MenuButton.MenuButtonType.MUSIC, null, -12, -24);
		Button("FX", MenuButton.MenuButtonType.FX, null, -6, -24);
		Button("SOUND", MenuButton.MenuButtonType.SOUND, null, 0, -24);
		Button("DIFFICULTY", MenuButton.MenuButtonType.DIFFICULTY, null, 6, -24);
		Button("LEADERBOARD", MenuButton.MenuButtonType.LEADERBOARD, null, 12, -24);
		Button("CREDITOS", MenuButton.MenuButtonType.CREDITOS, null, 18, -24);
		Button("DEBUG", MenuButton.MenuButtonType.DEBUG, null, -18, -29);
		Button("DEBUG_FORCE_30_FPS", MenuButton.MenuButtonType.DEBUG_FORCE_30_FPS, null, -12, -29);
		Button("UNLOCK", MenuButton.MenuButtonType.UNLOCK, null, -6, -29);
		Button("DELETE_CLOUD", MenuButton.MenuButtonType.DELETE_CLOUD, null, 0, -29);
		Button("JUAN", MenuButton.MenuButtonType.JUAN, null, 6, -29);
		Sprite("SecretChild", Button("SECRET", MenuButton.MenuButtonType.SECRET, null, 12, -29).transform, 0, 2).SetActive(false);

		Sprite("InDevelopmentPanel", Obj("InDevelopment", null, 0, -12).transform, 0, 0).SetActive(false);
		Sprite("SecretoPanel", Obj("Secreto", null, 0, -16).transform, 0, 0).SetActive(false);
		Obj("ConfigurableText", null, 0, 0, typeof(ConfigurableText));
		// Both survive scene loads; a later visit finds them already there.
		if (GameObject.Find("GameCenterUtils") == null) {
			Obj("GameCenterUtils", null, 0, 0, typeof(GameCenterUtils));
		}
		if (GameObject.Find("ICloudUtils") == null) {
			Obj("ICloudUtils", null, 0, 0, typeof(iCloudUtils));
		}
	}

	/// <summary>
	/// World map: a chain of MenuCubeD nodes under one parent, the credit counters and the map buttons.
	/// </summary>
	static void Map(int world) {
		Transform canvas = Canvas(MenuCamera());
		Common();
		Specifics(Sound.SoundEnvironment.MAPA);
		// CreditsMap keeps the one that fits the screen.
		foreach (string size in new[] { "T", "P" }) {
			GameObject credits = Obj("CreditsImage" + size, canvas, 18, 28, typeof(RectTransform), typeof(Image), typeof(CreditsMap));
			Label("CreditsText" + size, credits.transform, 0, 0, "");
		}
		UiButton("Home", canvas, -18, 28);

		// The MenuCube leads to the world's hidden level.
		MenuCube cube = Touchable("MenuCube", null, world == 1 ? -16 : 16, 22).AddComponent<MenuCube>();
		cube.levelName = world == 1 ? "BonusR" : "ExpFire";
		for (int i = 1; i <= 3; i++) {
			Sprite("estrella" + i, cube.transform, i - 2, 1.5f).GetComponent<SpriteRenderer>().enabled = false;
		}
		Transform mapa = Obj("Mapa", null, 0, 0).transform;
		if (world == 1) {
			Node(mapa, "Intro", -8, -24, "Level1").isFirst = true;
			MenuCubeD level1 = Node(mapa, "Level1", 8, -14, "Level2");
			level1.showTutorial = true;
			level1.tutorialIndex = "1";
			Node(mapa, "Level2", -8, -4, "LevelP1", "BonusR");
			MenuCubeD p1 = Node(mapa, "LevelP1", 8, 6);
			p1.showTutorial = true;
			p1.tutorialIndex = "2";
			Node(mapa, "BonusR", -8, 16);
			Button("MUNDO2", MenuButton.MenuButtonType.MUNDO2, null, 16, 22);
		} else {
			MenuCubeD level3 = Node(mapa, "Level3", -8, -20, "ExpFire", "Dragon");
			level3.isFirst = true;
			Node(mapa, "ExpFire", 8, -8);
			Node(mapa, "Dragon", -8, 6);
			foreach (MenuCubeD node in mapa.GetComponentsInChildren<MenuCubeD>()) {
				node.isWorld2 = true;
			}
			Button("BACK", MenuButton.MenuButtonType.BACK, null, -16, 22);
			Img("Mundo3", canvas, 0, 24).GetComponent<Image>().enabled = false;
		}
	}

	/// <summary>
	/// Every level's scene and its easy version's: planets, the player, the camera rig with the
	/// pause and end menus, the HUD in both sizes, the temple doors, the background, LevelComplete
	/// (inactive) and LevelSpecifics.
	/// </summary>
	static void Level(string level) {
		Common();
		bool platform = level.Equals("LevelP1");
		bool world2 = Array.IndexOf(LevelConfig.GetAllLevelsWorld(2), level) >= 0;
		Sound.SoundEnvironment env = level.Equals("Dragon") ? Sound.SoundEnvironment.UNCHI2
			: level.Equals("Intro") ? Sound.SoundEnvironment.MAPA
			: world2 ? Sound.SoundEnvironment.LEVEL2 : Sound.SoundEnvironment.LEVEL;
		LevelSpecifics specifics = Specifics(env);
		specifics.forceZoom11 = level.Equals("Level3");
		specifics.startInMasive = level.Equals("BonusR");
		specifics.desactivaParticulas = level.Equals("ExpFire");

		// Planets big enough to fly off, within reach of each other; on the platform level they
		// hang above the run.
		float py = platform ? 30 : 0;
		Planet("Planeta1", 0, py, 16);
		Planet("Planeta2", 26, py + 10, 12);
		Planet("Planeta3", 52, py - 2, 20);
		GameObject player = Obj("Player", null, 0, platform ? -6 : 8.6f, typeof(Rigidbody), typeof(SphereCollider), typeof(SpriteRenderer),
			platform ? typeof(PlayerPlatformer) : typeof(Player));
		player.tag = Tag.PLAYER;
		Obj("Trail", player.transform, 0, 0, typeof(TrailRenderer), typeof(TrailLayer));
		if (platform) {
			GameObject ground = Obj("Suelo", null, 60, -10, typeof(SpriteRenderer), typeof(BoxCollider));
			ground.tag = Tag.GROUND;
			ground.GetComponent<BoxCollider>().size = new Vector3(160, 2, 2);
		}
		Obj("Templo_entrada", null, platform ? -3 : -5.5f, platform ? -8 : 6.5f, typeof(SpriteRenderer), typeof(Animator));
		Obj("Templo_salida", null, platform ? 120 : 52, platform ? -8 : 8.5f, typeof(SpriteRenderer));
		Pita pita = Obj("Pita", null, 26, py + 17).AddComponent<Pita>();
		for (int i = 1; i <= 3; i++) {
			Sprite("PitaHoja" + i, pita.transform, i - 2, 1).SetActive(false);
		}
		if (level.Equals("Level2")) {
			Obj("ActivadorDePlaneta", null, 0, 0, typeof(ActivadorDePlaneta));
		}
		if (level.Equals("ExpFire")) {
			Obj("Fuego", Obj("Llama", null, 8, 3).transform, 0, 0, typeof(ParticleSystem));
			Obj("Fuego", Obj("Spikes", null, 26, 16).transform, 0, 0, typeof(ParticleSystem));
		}
		if (level.Equals("Dragon")) {
			Obj("Boss", null, 80, 20, typeof(SpriteRenderer), typeof(BossTarget)).tag = "Boss";
		}

		GameObject background = Obj("Background", null, 0, 0, typeof(Background));
		background.tag = "Background";
		background.transform.position = new Vector3(0, 0, 20);
		Obj("QuadgroundQuad", background.transform, 0, 0, typeof(MeshRenderer));
		Obj("Estrellas", background.transform, 0, 0, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(ParticlesLayer));

		// Camera rig: CameraMovement on the parent, the main camera below it, and the menus the
		// camera carries, nearer than the planets so a touch finds them first.
		GameObject rig = Obj("CameraRig", null, 0, 0, typeof(CameraMovement));
		rig.transform.position = new Vector3(0, 0, -10);
		GameObject cam = Obj("MainCamera", rig.transform, 0, 0, typeof(Camera), typeof(tk2dCamera));
		cam.tag = "MainCamera";
		Sprite("Filter", cam.transform, 0, 0).SetActive(false);
		Transform pause = Obj("PauseMenu", cam.transform, 0, 0).transform;
		pause.tag = "PauseMenu";
		Transform pauseButtons = Obj("PauseButtons", pause, 0, 0).transform;
		Button("PLAY", MenuButton.MenuButtonType.PLAY, pauseButtons, -6, 4, 2);
		Button("RELOAD", MenuButton.MenuButtonType.RELOAD, pauseButtons, -2, 4, 2);
		Button("BACK", MenuButton.MenuButtonType.BACK, pauseButtons, 2, 4, 2);
		Button("SPEED", MenuButton.MenuButtonType.SPEED, pauseButtons, 6, 4, 2);
		pauseButtons.gameObject.SetActive(false);
		Transform end = Obj("EndMenu", cam.transform, 0, 0).transform;
		end.tag = Tag.END_MENU;
		Transform endButtons = Obj("EndButtons", end, 0, 0).transform;
		Button("END_RELOAD", MenuButton.MenuButtonType.RELOAD, endButtons, -3, -4, 2);
		Button("END_BACK", MenuButton.MenuButtonType.BACK, endButtons, 3, -4, 2);
		endButtons.gameObject.SetActive(false);
		if (level.Equals("BonusR")) {
			// After the rig, so its wide opening follows the rig's own start.
			Obj("CameraZoom", null, 0, 0, typeof(CameraZoom));
		}
		if (level.Equals("Intro")) {
			Button("Continuar", MenuButton.MenuButtonType.TUTORIAL_TO_LEVEL, cam.transform, 0, -6, 2);
		}

		Transform canvas = Canvas(null);
		Hud("GameStatusTablet", canvas);
		Hud("GameStatusPhone", canvas);
		Label("LevelNameText", canvas, 0, 10, "");
		Label("Credits", Img("CreditsImage", canvas, 14, 18).transform, 1, 0, "");
		Transform fps = Obj("HUDFPS", canvas, -10, -18, typeof(RectTransform), typeof(HUDFPS)).transform;
		Label("FPS", fps, 0, 0, "");
		Label("Velocity", fps, 0, -1, "");
		Label("Zoom", fps, 0, -2, "");
		Label("LevelName", fps, 0, -3, "");
		UiButton("PauseButton", canvas, 14, -18).tag = Tag.PAUSE_BUTTON;
		GameObject complete = Obj("LevelComplete", canvas, 0, 0, typeof(RectTransform), typeof(LevelComplete));
		for (int i = 1; i <= 3; i++) {
			Img("Star" + i, complete.transform, 3 * (i - 2), 0).GetComponent<Image>().color = Color.gray;
		}
		complete.SetActive(false);
	}

	/// <summary>
	/// The out-of-credits popup, loaded over the scene; its canvas is not the scene's UI canvas.
	/// </summary>
	static void AdOrWaitPopUp() {
		Transform popup = Obj("AdOrWaitCanvas", null, 0, 0, typeof(RectTransform), typeof(Canvas)).transform;
		Label("TimerToCredits", popup, 0, 4, "").gameObject.AddComponent<OutOfCreditsTimer>();
		Label("TimerToCreditsLText", popup, 0, 6, "");
		Label("CreditText", popup, 0, 8, "");
		Img("HemeraInactiva", popup, -4, 0);
		GameObject activa = Obj("HemeraActiva", popup, 4, 0, typeof(RectTransform), typeof(Image), typeof(Button));
		activa.GetComponent<Image>().enabled = false;
		activa.GetComponent<Button>().interactable = false;
		GameObject reward = Obj("RewardButton", popup, 0, -4, typeof(RectTransform), typeof(Image), typeof(Button), typeof(RewardButton));
		Label("RewardButtonText", reward.transform, 0, 0, "");
		Label("Wait", popup, 0, 2, "...");
	}

	/// <summary>
	/// A tutorial: three panels that slide in, out on a touch, and the button on to the chosen level.
	/// </summary>
	static void Tutorial(string index) {
		Transform canvas = Canvas(MenuCamera());
		Common();
		SistemaTutorial tutorial = Obj("SistemaTutorial", null, 0, 0, typeof(BoxCollider)).AddComponent<SistemaTutorial>();
		tutorial.GetComponent<BoxCollider>().size = new Vector3(40, 36, 1);
		tutorial.izquierdo = Sprite("TutorialIzquierdo", tutorial.transform, -14, 60);
		tutorial.centro = Sprite("TutorialCentro", tutorial.transform, 0, -60);
		tutorial.derecho = Sprite("TutorialDerecho", tutorial.transform, 14, 60);
		Label("TutorialText", canvas, 0, 20, index.Equals("1") ? "TOUCH THE MIDDLE TO JUMP, THE SIDES TO RUN" : "JUMP OVER THE GAPS");
		Button("Continuar", MenuButton.MenuButtonType.TUTORIAL_TO_LEVEL, null, 0, -26);
	}

	/// <summary>
	/// Creditos and Final: the menu camera, a few texts and the way back.
	/// </summary>
	static void Ending(string scene) {
		Transform canvas = Canvas(MenuCamera());
		Common();
		if (scene.Equals("Final")) {
			Specifics(Sound.SoundEnvironment.FINAL);
			Label("FinalText", canvas, 0, 10, "THE PLANETS ARE SAFE");
		} else {
			Label("CreditosText", canvas, 0, 10, "CREDITS");
		}
		Label("Thanks", canvas, 0, 4, "THANKS FOR PLAYING");
		UiButton("Volver", canvas, -18, 28);
		Button("BACK", MenuButton.MenuButtonType.BACK, null, 0, -24);
	}

	#endregion

	#region shapes

	/// <summary>
	/// An object at a local position with the given components.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Sprite(string name, Transform parent, float x, float y) {
		return Obj(name, parent, x, y, typeof(SpriteRenderer));
	}

	/// <summary>
	/// A sprite with a collider, so MobileMouseMap's ray finds it.
	/// </summary>
	static GameObject Touchable(string name, Transform parent, float x, float y) {
		return Obj(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider));
	}

	/// <summary>
	/// A touchable MenuButton; z is its local depth (in front of a camera parent when positive).
	/// </summary>
	static MenuButton Button(string name, MenuButton.MenuButtonType type, Transform parent, float x, float y, float z = 0) {
		MenuButton button = Touchable(name, parent, x, y).AddComponent<MenuButton>();
		button.buttonType = type;
		button.transform.localPosition = new Vector3(x, y, z);
		return button;
	}

	/// <summary>
	/// A UI button whose clicks call MenuButton methods (the console's send).
	/// </summary>
	static GameObject UiButton(string name, Transform parent, float x, float y) {
		return Obj(name, parent, x, y, typeof(RectTransform), typeof(Image), typeof(Button), typeof(MenuButton));
	}

	static Text Label(string name, Transform parent, float x, float y, string text) {
		Text label = Obj(name, parent, x, y, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Img(string name, Transform parent, float x, float y) {
		return Obj(name, parent, x, y, typeof(RectTransform), typeof(Image));
	}

	/// <summary>
	/// The UI canvas the fades work on.
	/// </summary>
	static Transform Canvas(Transform parent) {
		GameObject canvas = Obj("UICanvas", parent, 0, 0, typeof(RectTransform), typeof(Canvas));
		canvas.tag = "UICanvas";
		return canvas.transform;
	}

	/// <summary>
	/// The menu camera, named CameraMenu, looking at the origin.
	/// </summary>
	static Transform MenuCamera() {
		GameObject cam = Obj("CameraMenu", null, 0, 0, typeof(Camera), typeof(CameraMenu));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.GetComponent<Camera>().orthographicSize = MENU_VIEW;
		return cam.transform;
	}

	/// <summary>
	/// What every scene has: the Sound object and the touch mapper.
	/// </summary>
	static void Common() {
		Obj("Sound", null, 0, 0, typeof(Sound)).tag = Tag.SOUND;
		Obj("MobileMouseMap", null, 0, 0, typeof(MobileMouseMap));
	}

	static LevelSpecifics Specifics(Sound.SoundEnvironment env) {
		LevelSpecifics specifics = Obj("LevelSpecifics", null, 0, 0).AddComponent<LevelSpecifics>();
		specifics.environment = env;
		return specifics;
	}

	static void Dificultad(string name, Difficulty difficulty, bool dosestados, Transform parent, float x, float y) {
		BotonDificultad boton = Touchable(name, parent, x, y).AddComponent<BotonDificultad>();
		boton.difficulty = difficulty;
		boton.dosestados = dosestados;
		Sprite("Disabled", boton.transform, 0, 0);
		Label(name + "Text", boton.transform, 0, 0, "");
	}

	/// <summary>
	/// A map node named after its level, dim until playable, with its star text.
	/// </summary>
	static MenuCubeD Node(Transform map, string level, float x, float y, params string[] next) {
		GameObject node = Touchable("MenuCubeD" + level, map, x, y);
		node.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
		node.GetComponent<BoxCollider>().size = new Vector3(3, 3, 1);
		Label("Stars" + level, node.transform, 0, -2, "");
		MenuCubeD cube = node.AddComponent<MenuCubeD>();
		cube.levelName = level;
		cube.next = next;
		return cube;
	}

	/// <summary>
	/// A static planet of that diameter.
	/// </summary>
	static void Planet(string name, float x, float y, float size) {
		GameObject planet = Obj(name, null, x, y, typeof(SpriteRenderer), typeof(SphereCollider));
		planet.tag = Tag.PLANET;
		planet.transform.localScale = Vector3.one * size;
	}

	/// <summary>
	/// One HUD variant; PlayerHud keeps the one that fits the screen.
	/// </summary>
	static void Hud(string name, Transform canvas) {
		GameObject hud = Obj(name, canvas, 0, 18, typeof(RectTransform), typeof(PlayerHud));
		hud.tag = "GameStatus";
		Transform lives = Img("Lives", hud.transform, -12, 0).transform;
		for (int i = 1; i <= 3; i++) {
			Img("Heart" + i, lives, i, 0);
		}
		Img("Star", hud.transform, -4, 0);
		Label("StarCounter", hud.transform, -3, 0, "");
		Label("StarCounterTotal", hud.transform, -2, 0, "");
		Img("Clock", hud.transform, 3, 0);
		Label("TimeCounter", hud.transform, 4, 0, "");
		Label("TimeCounterTotal", hud.transform, 6, 0, "");
	}

	/// <summary>
	/// A shot prefab: it collides, but flies free of the engine's gravity.
	/// </summary>
	static GameObject Shot(string name, Type script) {
		GameObject shot = Obj(name, null, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody), typeof(SphereCollider), script);
		shot.GetComponent<Rigidbody>().useGravity = false;
		return shot;
	}

	#endregion

	/// <summary>
	/// The boss's own script is not in the source: this stands in for it so the boss intro's camera
	/// can follow it.
	/// </summary>
	class BossTarget : MonoBehaviour, ITargetable {
		public Vector3 GetTarget() {
			return transform.position;
		}
	}
}
