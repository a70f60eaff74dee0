/*
 * Every test starts from Engine.Reset, with console output captured so that printed "sound" lines
 * can be counted and Debug.LogError text checked, and then plays through Program.Start and Run as
 * a user typing commands would. Play enters the Game scene by tapping PLAY; Spawn stops the
 * spawner's timer and calls its private SpawnEnemy by reflection; Chase holds touches level with a
 * target until it is destroyed; Until waits single frames for a condition.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Program;
using static System.FormattableString;

// A test a job of shared/JOBS.md, through the start's scenes and commands. Engine state is static:
// one class, so that the tests run one at a time.
public class GameTests {

	/// <summary>
	/// The speaker takes everything printed, including "sound" lines; errors takes Debug.LogError
	/// output.
	/// </summary>
	readonly StringWriter speaker = new(), errors = new();

	public GameTests () {
		// Reset opens preferences with no file, so nothing a test sets is written to disk.
		Engine.Reset();
		Console.SetOut(speaker);
		Console.SetError(errors);
	}

	void Play () {
		Start();
		// Half the width and 0.6 of the height is where PLAY sits, e.g. 720, 648 at 1440 wide;
		// Game loads at the end of the tap's frame, and "wait 0" runs its first frame.
		Run(Invariant($"tap {Screen.width / 2} {Screen.height * 0.6f}"));
		Run("wait 0");
		// Called only to empty the captured output, so later counts start from zero.
		Heard("");
	}

	// How often the sound was heard since the last call.
	int Heard (string sound) {
		// Trim also drops the carriage return of Windows line ends.
		int count = speaker.ToString().Split('\n').Count(line => line.Trim() == "sound " + sound);
		speaker.GetStringBuilder().Clear();
		return count;
	}

	static GUIText Text (string name) => GameObject.Find(name).GetComponent<GUIText>();

	static GameObject[] Enemies () => Engine.objects.Where(gameObject => gameObject.tag == "Enemy").ToArray();

	static void AddToScore (int points) => GameObject.Find("gui_score").GetComponent<Score>().AddToScore(points);

	// A touch level with the target steers the ship there, and fires.
	static void Touch (GameObject target, float seconds = 0f) => Run(Invariant($"hold 100 {540 + target.transform.position.y * 100} {seconds}"));

	// Stops the spawner's timer and spawns the chosen enemy as the timer would.
	static GameObject Spawn (int choice) {
		EnemySpawner spawner = GameObject.Find("Spawner").GetComponent<EnemySpawner>();
		spawner.enabled = false;
		// With the spawner disabled its Update no longer runs, so only this call adds enemies, and
		// the copy is appended last to the scene objects.
		typeof(EnemySpawner).GetMethod("SpawnEnemy", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spawner, new object[] { choice });
		return Enemies().Last();
	}

	static GameObject Chase (GameObject target) {
		// Touch maps world height to pixels at 100 a unit around 540, which the camera size 5.4
		// gives: 2 × 5.4 / 1080 is 0.01 units a pixel, so a target at y 2 is touched at 740.
		for (int i = 0; i < 200 && target != null; i++) Touch(target);
		return target;
	}

	// Frames until done, at most 300.
	static int Until (Func<bool> done) {
		// Returns 300 when the condition never holds.
		int frames = 0;
		for (; frames < 300 && !done(); frames++) Run("wait 0");
		return frames;
	}

	// Steers in front of an asteroid that one shot can't stop.
	static void Die () {
		// Choice 1 is an asteroid; 0.05 s is 3 frames of steering.
		Touch(Spawn(1), 0.05f);
		Until(() => GameObject.Find("Player") == null);
	}

	[Fact]
	public void StartShowsMenuAndKeepsOneMusic () {
		Start();
		Assert.Equal("Menu", Engine.scene);
		Run("tap 960 648");
		Assert.Equal("Game", Engine.scene);
		// Still exactly one Music object after Game replaced Menu.
		Assert.Single(Engine.objects, gameObject => gameObject.name == "Music");
	}

	[Fact]
	public void VolumeTogglesAndIsKept () {

		Func<(string, string, float, int)> volume = () => (Text("Volume").text, PlayerPrefs.GetString("Volume"), AudioListener.volume, Heard("button"));
		Start();
		Run("wait 0");
		Assert.Equal(("Volume On", "True", 1f, 0), volume());
		// 0.4 × 1080 = 432 is the Volume label.
		Run("tap 960 432");
		Assert.Equal(("Volume Off", "False", 0f, 0), volume());
		Run("tap 960 432");
		// Only this tap is heard: sounds are printed after the frame, and the first tap had just
		// set the listener volume to 0.
		Assert.Equal(("Volume On", "True", 1f, 1), volume());

		Engine.Reset();
		// Set before Start, as a value saved in an earlier run.
		PlayerPrefs.SetString("Volume", "False");
		Start();
		Assert.Equal(0f, AudioListener.volume);
		Run("wait 0");
		Assert.Equal(("Volume Off", "False", 0f, 0), volume());
	}

	[Fact]
	public void PlayLoadsGameAndOtherTapsDoNothing () {
		Start();
		// 100, 100 is far from every label.
		Run("tap 100 100");
		Assert.Equal(("Menu", 0), (Engine.scene, Heard("button")));
		Run("tap 960 648");
		Assert.Equal(("Game", 1), (Engine.scene, Heard("button")));
	}

	[Fact]
	public void MenuShowsBestScore () {
		Start();
		Assert.Equal("BEST: 0", Text("Best").text);
		Engine.Reset();
		PlayerPrefs.SetInt("Highscore", 120);
		Start();
		Assert.Equal("BEST: 120", Text("Best").text);
	}

	/// <summary>
	/// Both sizes keep half the visible width at 9.6 units: 5.4 × 1920 / 1080 and 7.2 × 1440 /
	/// 1080.
	/// </summary>
	[Theory]
	[InlineData(1920, 5.4f)]
	[InlineData(1440, 7.2f)]
	public void CameraFitsScreen (int width, float size) {
		Screen.width = width;
		Play();
		Assert.Equal(size, Camera.main.orthographicSize, 3);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
	}

	[Fact]
	public void ShipSteersTowardTouchUnlessLevel () {
		Play();
		Transform ship = GameObject.Find("Player").transform;
		// 840 pixels is 3 units above the centre.
		Run("hold 100 840 0.5");
		Assert.InRange(ship.position.y, 2.9f, 3f);
		Run("hold 100 240 0.5");
		Assert.InRange(ship.position.y, -3f, -2.9f);
		float y = ship.position.y;
		// 9 pixels, 0.09 units, off level still counts as level, so the ship keeps its height.
		Run(Invariant($"hold 100 {540 + y * 100 + 9} 0.2"));
		Assert.Equal(y, ship.position.y);
	}

	[Fact]
	public void ShipFiresWhileTouched () {
		Play();
		Run("wait 0.5");
		Run("tap 100 540");
		Transform bullet = GameObject.Find("Bullet(Clone)").transform;
		// The bullet starts 1 unit ahead of the ship at x −7.
		Assert.Equal((-6f, 1), (bullet.position.x, Heard("shot")));
		Run("hold 100 540 1");
		// One more second of holding gives 4 more shots.
		Assert.Equal(4, Heard("shot"));
		Assert.True(bullet.position.x > 10f);
		Run("wait 1.5");
		Assert.True(bullet == null && GameObject.Find("Bullet(Clone)") == null && Heard("shot") == 0);
	}

	[Fact]
	public void SpawnerMakesAnEnemyEvery2Point5Seconds () {
		Play();
		// 2.5 s is 150 frames.
		Assert.InRange(Until(() => Enemies().Length > 0), 148, 150);
		Vector3 at = Enemies().Single().transform.position;
		Assert.Equal(11f, at.x);
		Assert.InRange(at.y, -5.6f, 5.6f);
	}

	[Fact]
	public void SpawnerChoiceBands () {
		Play();
		// Choices 1–5 give asteroids, 6–9 enemy ships and 10 a suicide ship.
		foreach ((int choice, string enemy) in new[] { (1, "Asteroid"), (5, "Asteroid"), (6, "EnemyShip"), (9, "EnemyShip"), (10, "SuicideShip") }) {
			Assert.Equal(enemy + "(Clone)", Spawn(choice).name);
		}
		Assert.Equal(5, Enemies().Length);
	}

	[Fact]
	public void EnemiesTakeHitsAndScore () {

		Play();
		int total = 0;
		// Per choice: hits to destroy it and points scored; the hit sound is heard on each hit but
		// the last.
		foreach ((int choice, int hits, int points) in new[] { (1, 3, 10), (6, 2, 25), (10, 1, 50) }) {
			Run("wait 1.5");
			Vector3 at = Chase(Spawn(choice)).transform.position;
			total += points;
			Assert.Equal((hits - 1, total.ToString()), (Heard("hit"), Text("gui_score").text));
			// The bullets that hit are gone; only the first, fired before the ship was level, can miss.
			Assert.InRange(Engine.objects.Count(gameObject => gameObject.name == "Bullet(Clone)" && gameObject.transform.position.x > at.x), 0, 1);
		}
		GameObject asteroid = Spawn(1);
		Until(() => asteroid == null);
		// An asteroid left alone is destroyed between x −15.2 and −15.
		Assert.InRange(asteroid.transform.position.x, -15.2f, -15f);
	}

	[Fact]
	public void EnemyShipFiresEvery1Point33Seconds () {
		Play();
		Transform ship = Spawn(6).transform;
		int first = Until(() => Heard("enemy shot") > 0);
		Transform bullet = GameObject.Find("EnemyBullet(Clone)").transform;
		// Enemy bullets start 1 unit in front of the enemy ship, toward the player.
		Assert.Equal(ship.position.x - 1f, bullet.position.x);
		// 1/0.75 s is 80 frames; the summed frame times reach it one frame late.
		Assert.Equal((81, 81), (first, Until(() => Heard("enemy shot") > 0)));
		Assert.True(bullet.position.x < ship.position.x - 1f);
	}

	[Fact]
	public void PlayerDiesOnContactAndBeatsBest () {
		// A saved best of 30 is beaten by a score of 40.
		PlayerPrefs.SetInt("Highscore", 30);
		Play();
		AddToScore(40);
		Die();
		Assert.Equal((1, 40), (Heard("explosion"), PlayerPrefs.GetInt("Highscore")));
		Assert.All(new[] { "GAME OVER", "RETRY", "MENU" }, name => Assert.True(Text(name).enabled));
	}

	[Fact]
	public void GameOverRetryAndMenu () {

		Play();
		GameObject player = GameObject.Find("Player");
		// 486 and 324 are RETRY and MENU; while the player lives these taps change nothing.
		Run("tap 960 486");
		Run("tap 960 324");
		Assert.Equal(("Game", 0, player), (Engine.scene, Heard("button"), GameObject.Find("Player")));
		AddToScore(25);
		Die();
		Run("tap 960 486");
		Run("wait 0");
		// Retry reloads Game with the score back at 0.
		Assert.Equal(("Game", 1, "0"), (Engine.scene, Heard("button"), Text("gui_score").text));
		Die();
		Run("tap 960 324");
		Assert.Equal(("Menu", "BEST: 25"), (Engine.scene, Text("Best").text));
	}

	[Fact]
	public void BackQuitsFromMenuAndGame () {
		Start();
		Run("back");
		Assert.True(Engine.quit);
		Engine.quit = false;
		Run("tap 960 648");
		Run("back");
		Assert.Equal(("Game", true), (Engine.scene, Engine.quit));
	}

	[Fact]
	public void EachDeathLeavesItsOwnExplosion () {

		Play();
		foreach ((int choice, string effect) in new[] { (1, "AsteroidExplosion(Clone)"), (6, "ShipExplosion(Clone)"), (0, "PlayerExplosion(Clone)") }) {
			// Choice 0 stands for the player, killed through Die instead of chased.
			GameObject dead = choice > 0 ? Chase(Spawn(choice)) : GameObject.Find("Player");
			if (choice == 0) Die();
			Assert.Equal((dead.transform.position, 1), (GameObject.Find(effect).transform.position, Heard("explosion")));
			Run("wait 1");
			Assert.Null(GameObject.Find(effect));
		}

		// A second ParticleEffectHelper logs an error; reloading Game afterwards must log none.
		UnityEngine.Object.Instantiate(ParticleEffectHelper.Instance, new Vector3(0f, 0f), Quaternion.identity);
		Assert.Contains("Multiple instances of ParticleEffectHelper", errors.ToString());
		errors.GetStringBuilder().Clear();
		Application.LoadLevel("Game");
		Run("wait 0");
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void VolumeTextFlipsEachGuiPass () {
		Start();
		Run("wait 0");
		GUIText label = Text("Volume");
		// Each GUI pass of VolumeText flips the text, and there is one pass per frame.
		label.gameObject.AddComponent<VolumeText>();
		Run("wait 0");
		Assert.Equal("Volume Off", label.text);
		Run("wait 0");
		Assert.Equal("Volume On", label.text);
	}
}
