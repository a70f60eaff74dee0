/*
 * Registers builders for the Loader, Menu and Game scenes in Engine.Scenes, loads Loader and runs
 * one frame, then turns each line read from standard input into frames for the engine. Run splits
 * a command into words and hands touches, the Escape key or a plain wait to Play, which sets Input
 * for each frame it runs; Look prints what a player would see. The scene builders wire prefabs,
 * sounds and labels into script fields through small helpers, so each script has its references
 * set before Awake is sent.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static System.FormattableString;

// The start, doing the host's part: builds the scenes in code as the editor would hold them (no art;
// a clip is a named placeholder) and plays them from typed commands.
public static class Program {

	public static void Main (string[] args) {

		// Exactly two arguments set the screen size in pixels; any other count keeps 1920 by 1080,
		// and a non-numeric argument throws.
		if( args.Length == 2 ) {

			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		// Opened before the first scene so that its scripts read saved values; every later Set
		// rewrites this file.
		PlayerPrefs.Open("preferences.txt");
		Start();
		// Reading stops at the end of input or once a script sets Engine.quit, for example through
		// Application.Quit.
		string line;
		while( !Engine.quit && (line = Console.ReadLine()) != null ) Run(line);
	}

	public static void Start () {

		AddScenes();
		// The frame after Load runs Start and the first Update, and a scene change asked for in
		// that frame is applied at its end.
		Engine.Load("Loader");
		Engine.Frame();
	}

	public static void Run (string line) {

		// Repeated spaces give no empty words; a blank line gives none at all, so FirstOrDefault
		// is null and the command is ignored.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture reads "0.5" the same in any locale; a missing or non-numeric word
		// throws out of Run and so out of Main.
		Func<int, float> number = i => float.Parse(word[i], CultureInfo.InvariantCulture);
		// A new Touch has phase Began, the enum's first value.
		Func<Touch> touch = () => new Touch { position = new Vector2(number(1), number(2)) };

		switch( word.FirstOrDefault() ) {
			case "tap": Play(0f, touch()); break;
			// At 60 frames a second, "hold 100 540 1" runs 60 frames with the same touch.
			case "hold": Play(number(3), touch()); break;
			case "wait": Play(number(1)); break;
			case "back":
				// The key is held for this one frame only and is cleared before the next command.
				Input.keys.Add(KeyCode.Escape);
				Play(0f);
				Input.keys.Clear();
				break;
			case "look": Look(); break;
			case null: break;
			default: Console.WriteLine("commands: tap X Y, hold X Y SECONDS, wait SECONDS, back, look"); break;
		}
	}

	// At least one frame; a touch begins in the first and is held still after it.
	static void Play (float seconds, params Touch[] touches) {

		// The frame count is seconds over deltaTime, rounded, with a minimum of one: 0 gives 1,
		// 0.05 gives 3, 0.5 gives 30; the loop also stops as soon as quit is set.
		for( int frame = 0; frame < Math.Max(1, Math.Round(seconds / Time.deltaTime)) && !Engine.quit; frame++ ) {

			Input.touches = touches;
			Engine.Frame();
			// Touch is a struct, so this changes the array's own copies: only the first frame sees
			// Began.
			for( int i = 0; i < touches.Length; i++ ) touches[i].phase = TouchPhase.Stationary;
		}
		// No touch carries over into the next command.
		Input.touches = new Touch[0];
	}

	static void Look () {

		Console.WriteLine("scene " + Engine.scene);
		if( Camera.main != null ) Console.WriteLine(Invariant($"camera size {Camera.main.orthographicSize:0.##}"));
		foreach( GameObject gameObject in Engine.objects ) {

			GUIText label = gameObject.GetComponent<GUIText>();
			Vector3 at = gameObject.transform.position;
			// Labels print in pixels from viewport units, e.g. height 0.6 at 1080 pixels is 648;
			// hidden labels are left out, and objects without a label but with a collider print in
			// world units.
			if( label != null && label.enabled ) Console.WriteLine(Invariant($"\"{label.text}\" at {at.x * Screen.width:0} {at.y * Screen.height:0}"));
			else if( label == null && gameObject.GetComponent<Collider2D>() != null ) Console.WriteLine(Invariant($"{gameObject.name} at {at.x:0.0} {at.y:0.0}"));
		}
	}

	/// <summary>
	/// Objects made with the prefab flag stay out of the scene and act only through copies that
	/// scripts instantiate.
	/// </summary>
	static void AddScenes () {

		Engine.Scenes["Loader"] = () => {

			new GameObject("Loader").AddComponent<Loader>();
			Script<MusicManager>(new GameObject("Music"));
		};

		Engine.Scenes["Menu"] = () => {

			Menu menu = Script<Menu>(new GameObject("Menu"));
			menu.buttonSound = Clip("button");
			// On the default screen PLAY sits at 960, 648, which is what "tap 960 648" hits.
			menu.play = Label("PLAY", 0.6f);
			// Starts with an empty text rather than its name.
			menu.volume = Label("Volume", 0.4f, "");
			Label("Best", 0.2f, "").gameObject.AddComponent<Highscore>();
		};

		Engine.Scenes["Game"] = () => {

			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraSetup>();
			Label("gui_score", 0.95f, "").gameObject.AddComponent<Score>();

			GameObject player = Body("Player", "Player", 0.5f, false);
			player.transform.position = new Vector3(-7f, 0f);
			player.AddComponent<PlayerControls>();
			Weapon weapon = player.AddComponent<Weapon>();
			weapon.bullet = Shot("Bullet", "Untagged", 1000f);
			weapon.bulletSound = Clip("shot");
			PlayerHealth health = player.AddComponent<PlayerHealth>();
			health.title = Label("GAME OVER", 0.6f);
			health.retry = Label("RETRY", 0.45f);
			health.menu = Label("MENU", 0.3f);
			player.AddComponent<AudioSource>();

			GameNav nav = Script<GameNav>(new GameObject("GameNav"));
			// Both scripts hold the same RETRY and MENU label objects.
			nav.retry = health.retry;
			nav.menu = health.menu;
			nav.buttonSound = Clip("button");

			EnemySpawner spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
			spawner.transform.position = new Vector3(11f, 0f);
			Asteroid asteroid = Enemy<Asteroid>("Asteroid");
			asteroid.hitSound = Clip("hit");
			spawner.asteroid = asteroid.gameObject;
			SuicideShip suicideShip = Enemy<SuicideShip>("SuicideShip");
			suicideShip.hitSound = Clip("hit");
			spawner.suicideShip = suicideShip.gameObject;
			EnemyShip enemyShip = Enemy<EnemyShip>("EnemyShip");
			enemyShip.hitSound = Clip("hit");
			enemyShip.bulletSound = Clip("enemy shot");
			enemyShip.enemyBullet = Shot("EnemyBullet", "Enemy", -500f);
			spawner.enemyShip = enemyShip.gameObject;

			ParticleEffectHelper effects = Script<ParticleEffectHelper>(new GameObject("Effects"));
			effects.particleEffectAsteroid = Effect("AsteroidExplosion");
			effects.particleEffectEnemyShip = Effect("ShipExplosion");
			effects.particleEffectPlayer = Effect("PlayerExplosion");
			effects.explosionSound = Clip("explosion");
		};
	}

	/// <summary>
	/// A clip carries only its name, which the engine prints as "sound NAME" when it is played.
	/// </summary>
	static AudioClip Clip (string name) => new AudioClip { name = name };

	// Centred at a height of the screen; shows its name unless given another text.
	static GUIText Label (string name, float height, string text = null) {

		GUIText label = new GameObject(name).AddComponent<GUIText>();
		label.text = text ?? name;
		label.transform.position = new Vector3(0.5f, height);
		return label;
	}

	static GameObject Body (string name, string tag, float radius, bool prefab) {

		GameObject body = new GameObject(name, prefab) { tag = tag };
		body.AddComponent<Collider2D>().radius = radius;
		return body;
	}

	static GameObject Shot (string name, string tag, float speed) {

		GameObject shot = Body(name, tag, 0.1f, true);
		shot.AddComponent<Rigidbody2D>();
		shot.AddComponent<Bullet>().speed = speed;
		return shot;
	}

	// The script on the object, with an AudioSource for it.
	static T Script<T> (GameObject gameObject) where T : MonoBehaviour, new() {

		// The AudioSource is added first, so it is already in place before the script and before
		// any Awake.
		gameObject.AddComponent<AudioSource>();
		return gameObject.AddComponent<T>();
	}

	static T Enemy<T> (string name) where T : MonoBehaviour, new() {

		// Enemies are prefabs tagged Enemy with a 0.5 radius and a body that the engine moves by
		// its velocity each frame.
		GameObject enemy = Body(name, "Enemy", 0.5f, true);
		enemy.AddComponent<Rigidbody2D>();
		return Script<T>(enemy);
	}

	static ParticleSystem Effect (string name) {

		ParticleSystem effect = new GameObject(name, true).AddComponent<ParticleSystem>();
		effect.gameObject.AddComponent<Renderer>();
		return effect;
	}
}
