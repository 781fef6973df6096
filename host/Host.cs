// The start program: it does the engine's part. It builds the scenes and prefabs, loads "Intro",
// plays each typed command as frames and prints a line of what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Host keeps the mouse position and button state between commands, so "wait" and "esc" frames
/// reuse the last position and button state; startScreen is set each time Intro is built and is
/// read by Status while that scene is shown.
/// </summary>
public static class Host {
	static Vector3 mouse;
	static bool held;
	static StartScreen startScreen;

	public static void Main() {
		// Interpolated numbers such as "{at.x:0.00}" use the current culture, so this makes the
		// status lines print a point as the decimal separator whatever the machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Setup();
		Console.WriteLine(Status());
		string line;
		// The loop ends at end of input, when ReadLine gives null, or once the game has called
		// Application.Quit, which sets Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Command(line));
		}
	}

	public static void Setup() {
		// Setup starts from a game that has not quit and from a released button.
		Engine.quit = held = false;
		Engine.scenes["Intro"] = Intro;
		// Level1 to Level4 all build the same layout through Level.
		for (int i = 1; i <= 4; i++) Engine.scenes["Level" + i] = Level;
		// Prefabs are kept in Engine.resources and not in the scene's object list, so they are not
		// cleared when a scene loads.
		Prefabs();
		// LoadScene only marks the scene as pending, and the next Frame builds it at the end of
		// that frame and runs Awake on it. After Setup, Intro's components have had Awake but not
		// yet Start or Update.
		SceneManager.LoadScene("Intro");
		Frame(KeyCode.None);
	}

	/// <summary>move/down/up X Y: the mouse at X,Y for a frame, the button held from down to up;
	/// wait S: S seconds of frames; esc: the Escape key for a frame.</summary>
	public static string Command(string line) {
		// Runs of spaces count as one separator. An empty line gives no words, so FirstOrDefault
		// returns null and the default branch answers.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Parses argument i with a point as the decimal separator, for example "0.5" as word 1 of
		// "wait 0.5".
		float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
		switch (word.FirstOrDefault()) {
			case "move":
			case "down":
			case "up":
				mouse = new Vector3(Number(1), Number(2));
				// "move" keeps the button as it was, "down" presses it and "up" releases it. For
				// example, "down 1 2" then "move 3 4" is a drag, and "up 3 4" makes
				// GetMouseButtonUp true on that one frame.
				held = word[0] == "move" ? held : word[0] == "down";
				Frame(KeyCode.None);
				break;
			case "wait":
				// This runs S times 60 frames, rounded, because each frame is 1/60 s. For example,
				// "wait 0.5" gives 30 frames and "wait 0.01" gives 1. A zero or negative S runs
				// none, and the loop stops early if the game quits.
				for (int i = (int)Math.Round(Number(1) * 60); i > 0 && !Engine.quit; i--) Frame(KeyCode.None);
				break;
			case "esc":
				// The key lasts a single frame, because every later Frame passes KeyCode.None.
				Frame(KeyCode.Escape);
				break;
			default:
				// An unknown or empty command runs no frame and prints this help instead of a
				// status.
				return "commands: move X Y, down X Y, up X Y, wait S, esc";
		}
		return Status();
	}

	static void Frame(KeyCode key) {
		// Input.Set moves the previous button state into wasHeld, so a press or a release is seen
		// as an edge for exactly one frame.
		Input.Set(mouse, held, key);
		Engine.Frame();
	}

	public static string Status() {
		// Once the game has quit, no scene is reported.
		if (Engine.quit) return "quit";
		if (Engine.scene == "Intro") {
			// A button counts as highlighted when its own material has "_InvertColors" set to 1.
			// An unset property reads 0 in the Material stub, so none is lit until the game sets
			// one.
			SpriteRenderer lit = new[] { startScreen.p2, startScreen.p3, startScreen.p4 }.FirstOrDefault(p => p.sharedMaterial.GetFloat("_InvertColors") == 1);
			return $"Intro | disclaimer {(startScreen.disclaimer.activeSelf ? "on" : "off")} | highlight {lit?.name ?? "none"}";
		}
		LevelManager level = LevelManager.Instance;
		string status = $"{Engine.scene} {level.gameState}";
		if (UI.Instance.timeBar.gameObject.activeSelf) {
			// The drawing player is found by matching the mark's colour against allColors, which
			// gives an index from 0 to 3, or -1 when the colour is not in the list.
			int drawing = GameManager.Instance.allColors.IndexOf(level.playerMark.GetComponent<SpriteRenderer>().color);
			// The time left is worked back from the bar's x scale, which UI.TimerBar set to time /
			// TimeForPlay. A scale of 0.5 with TimeForPlay 5 prints 2.50.
			status += $" | drawing Player {drawing}, points {InputManager.Instance.routePoints.Count}, time {UI.Instance.timeBar.transform.localScale.x * GameManager.Instance.TimeForPlay:0.00}";
		}
		if (level.wellDone.gameObject.activeSelf) status += " | well done";
		// players may still be null before the level has created them, so an empty list stands in
		// for it.
		foreach (Player p in level.players ?? new List<Player>()) {
			Slug slug = p.slug;
			Vector3 at = slug.transform.position;
			// The route is reported as the LineRenderer's point count. The slug shows its world
			// position to two decimals, or "hidden" when its object is inactive.
			status += $" | {p.name}: route {p.route.GetComponent<LineRenderer>().positionCount}, slug "
				+ (slug.gameObject.activeSelf ? $"({at.x:0.00}, {at.y:0.00})" : "hidden")
				+ (slug.anim.GetBool("isScreaming") ? " screams" : "") + (slug.sweat.activeSelf ? " sweats" : "");
		}
		if (level.playerWin.gameObject.activeSelf) status += $" | winner Player {level.winnerID}";
		return status;
	}

	/// <summary>
	/// The position is set after the parent, so x and y are world coordinates even when a parent is
	/// given.
	/// </summary>
	static GameObject Place(string name, float x, float y, GameObject parent = null) {
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.position = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// The object is inactive, so the engine runs no Awake, Start or Update on its components until
	/// something activates it.
	/// </summary>
	static GameObject Hidden(string name) {
		GameObject g = Place(name, 0, 0);
		g.SetActive(false);
		return g;
	}

	static AudioSource Sound(GameObject g, string clip) {
		AudioSource source = g.AddComponent<AudioSource>();
		// The clip carries only a name, which AudioSource.Play prints as "sound NAME".
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static RuntimeAnimatorController[] Controllers(string prefix) {
		// The controllers are named prefix1 to prefix4, so index 0 holds prefix1.
		return Enumerable.Range(1, 4).Select(i => new RuntimeAnimatorController { name = prefix + i }).ToArray();
	}

	static void Intro() {
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.TimeForPlay = 5;
		game.frameLimiter = 1;
		// The four player colours, at indexes 0 to 3, which Status uses to name the drawing
		// player.
		game.allColors = new List<Color> { new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.4f, 1), new Color(0.2f, 0.8f, 0.2f), new Color(1, 0.8f, 0) };
		game.allScreams = Enumerable.Range(0, 4).Select(i => new AudioClip { name = "scream" + i }).ToList();
		startScreen = new GameObject("StartScreen").AddComponent<StartScreen>();
		startScreen.disclaimer = Place("Disclaimer", 0, 0);
		startScreen.audioSource = Sound(startScreen.gameObject, "intro");
		// The buttons sit at x = 3n - 9, so Player_2 is at -3, Player_3 at 0 and Player_4 at 3,
		// all at y -2. With a 2 x 1 box, Player_2 covers x -4 to -2 and y -2.5 to -1.5.
		SpriteRenderer[] buttons = new[] { 2, 3, 4 }.Select(n => {
			GameObject button = Place("Player_" + n, 3 * n - 9, -2);
			button.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
			SpriteRenderer sprite = button.AddComponent<SpriteRenderer>();
			// Each button gets its own Material, so setting "_InvertColors" on one leaves the
			// others unlit.
			sprite.sharedMaterial = new Material { name = button.name };
			return sprite;
		}).ToArray();
		startScreen.p2 = buttons[0];
		startScreen.p3 = buttons[1];
		startScreen.p4 = buttons[2];
	}

	/// <summary>A at (-4, 0), B at (4, 0), the Track 11 x 3 around both.</summary>
	static void Level() {
		LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
		level.playerTransform = Place("Players", 0, 0).transform;
		level.gameTransform = Place("Game", 0, 0).transform;
		level.startPosition = Place("StartPosition", -4, -3).transform;
		level.whereToWatch = Place("WhereToWatch", 0, 0).transform;
		level.background = Place("Background", 0, 0).AddComponent<SpriteRenderer>();
		level.psychoTime = 0.2f;
		level.drawAudio = Sound(level.gameObject, "draw");
		level.levelAudio = Sound(level.gameObject, "level");
		GameObject a = Place("A", -4, 0), b = Place("B", 4, 0);
		// Layers 8 and 9 match the masks 1 << 8 and 1 << 9 given to InputManager below. The start
		// raycast can therefore only hit A, and the end raycast only B.
		a.layer = 8;
		b.layer = 9;
		a.AddComponent<BoxCollider2D>();
		b.AddComponent<BoxCollider2D>();
		level.aLetter = a.AddComponent<SpriteRenderer>();
		level.bLetter = b.AddComponent<SpriteRenderer>();
		GameObject finish = Place("FinishLine", 4, 0);
		// The finish circle is centred on B with radius 2, so Triggers reports any collider that
		// comes within 2 units of (4, 0).
		finish.AddComponent<CircleCollider2D>().radius = 2;
		finish.AddComponent<FinishLine>();
		GameObject track = Place("Track", 0, 0);
		track.tag = "Track";
		// The track spans x from -5.5 to 5.5 and y from -1.5 to 1.5, which holds the unit boxes of
		// A and B.
		track.AddComponent<BoxCollider2D>().size = new Vector2(11, 3);

		GameObject mark = Place("PlayerMark", 0, 3);
		mark.AddComponent<SpriteRenderer>();
		mark.AddComponent<Animator>();
		level.playerMark = mark.AddComponent<PlayerMark>();
		RuntimeAnimatorController[] marks = Controllers("a");
		level.playerMark.a1 = marks[0];
		level.playerMark.a2 = marks[1];
		level.playerMark.a3 = marks[2];
		level.playerMark.a4 = marks[3];
		GameObject win = Hidden("PlayerWin");
		level.playerWin = win.AddComponent<PlayerWin>();
		level.playerWin.winSprite = win.AddComponent<SpriteRenderer>();
		level.playerWin.pSprite = Place("P", 0, 0, win).AddComponent<SpriteRenderer>();
		level.playerWin.playerAnim = win.AddComponent<Animator>();
		RuntimeAnimatorController[] wins = Controllers("p");
		level.playerWin.p1 = wins[0];
		level.playerWin.p2 = wins[1];
		level.playerWin.p3 = wins[2];
		level.playerWin.p4 = wins[3];
		GameObject wellDone = Hidden("WellDone");
		wellDone.AddComponent<SpriteRenderer>();
		level.wellDone = wellDone.AddComponent<WellDone>();
		level.escargoPanel = Hidden("EscargoPanel");
		EscargoPanel panel = level.escargoPanel.AddComponent<EscargoPanel>();
		panel.eA = Sound(panel.gameObject, "e");
		panel.scarA = Sound(panel.gameObject, "scar");
		panel.goA = Sound(panel.gameObject, "go");
		// The animator steps only while EscargoPanel is active, so PlayE, PlaySCAR and PlayGO
		// arrive 0.3 s, 1 s and 1.7 s after the panel is first activated.
		level.escargoPanel.AddComponent<Animator>().events = new List<AnimationEvent> {
			new AnimationEvent { time = 0.3f, functionName = "PlayE" },
			new AnimationEvent { time = 1, functionName = "PlaySCAR" },
			new AnimationEvent { time = 1.7f, functionName = "PlayGO" }
		};

		InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
		input.startingLayer = 1 << 8;
		input.endingLayer = 1 << 9;
		input.colorErrorTime = 0.3f;
		input.mouseTrail = Hidden("MouseTrail");
		input.trailMaterial = input.mouseTrail.AddComponent<TrailRenderer>();
		UI ui = new GameObject("UI").AddComponent<UI>();
		ui.timeBar = Hidden("TimeBar").AddComponent<SpriteRenderer>();
		ui.blackScreen = Place("BlackScreen", 0, 0).AddComponent<SpriteRenderer>();
		// The black screen starts fully transparent, and FadeToBlack tweens it toward opaque
		// black.
		ui.blackScreen.color = new Color(0, 0, 0, 0);
	}

	/// <summary>The slug's parts stand behind its head, which faces +Y.</summary>
	static void Prefabs() {
		Engine.Resource("Player", new GameObject("Player").AddComponent<Player>().gameObject);
		GameObject route = new GameObject("Route");
		route.AddComponent<LineRenderer>();
		route.AddComponent<Route>();
		Engine.Resource("Route", route);
		GameObject slugObject = new GameObject("Slug");
		Slug slug = slugObject.AddComponent<Slug>();
		// The slug's collider is a circle, and Triggers only tests pairs that include a circle, so
		// slugs can reach the finish line.
		slugObject.AddComponent<CircleCollider2D>().radius = 0.25f;
		// The prefab is not in the scene list, so this component's Awake, which creates the
		// "Trail" object, runs only on each instantiated slug.
		slugObject.AddComponent<TrailRendererWith2DCollider>();
		Place("Sprite", 0, 0, slugObject).AddComponent<SpriteRenderer>();
		// The body points lie 0.3 apart behind the head, which is the same as SlugFollow's default
		// gap.
		slug.bodyStart = Place("BodyStart", 0, -0.3f, slugObject).transform;
		slug.body2Start = Place("Body2Start", 0, -0.6f, slugObject).transform;
		slug.tailStart = Place("TailStart", 0, -0.9f, slugObject).transform;
		slug.anim = slugObject.AddComponent<Animator>();
		slug.scream = slugObject.AddComponent<AudioSource>();
		slug.sweat = Place("Sweat", 0, 0.3f, slugObject);
		slug.sweat.SetActive(false);
		Engine.Resource("Slug", slugObject);
		// The followers are separate prefabs and not children of the slug, so each follows its
		// toFollow through SlugFollow instead of moving with a parent.
		foreach (string part in new[] { "BodyBig", "BodySmall", "Tail" }) {
			GameObject follower = new GameObject(part);
			follower.AddComponent<SlugFollow>();
			Place("Sprite", 0, 0, follower).AddComponent<SpriteRenderer>();
			Engine.Resource(part, follower);
		}
		// TrailMaterial0 to TrailMaterial3 give one material for each colour index.
		for (int i = 0; i < 4; i++) Engine.Resource("TrailMaterial" + i, new Material { name = "TrailMaterial" + i });
	}
}
