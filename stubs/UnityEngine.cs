// A plain stand-in for the Unity engine: only what the scripts and the start call, in plain C#.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The scenes, the active scene's objects and the frame loop, driven by the start.
public static class Engine {
	public static readonly Dictionary<string, Action> Scenes = new();
	public static readonly List<GameObject> objects = new();
	public static string scene;
	public static bool quit;
	internal static string next;
	internal static float time;
	internal static readonly List<AudioClip> sounds = new();
	static HashSet<(Collider2D, Collider2D)> overlaps = new();

	// All but the kept objects go; the scene's builder makes the new ones, which then wake.
	public static void Load (string name) {

		foreach (GameObject gameObject in objects) gameObject.destroyed |= !gameObject.kept;
		objects.RemoveAll(gameObject => gameObject.destroyed);
		scene = name;
		int built = objects.Count;
		Scenes[name]();
		foreach (GameObject gameObject in objects.Skip(built).ToList()) Send(gameObject, "Awake");
	}

	public static void Frame () {

		List<MonoBehaviour> scripts = objects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
		foreach (MonoBehaviour script in scripts.Where(script => script.enabled && !script.started)) {
			script.started = true;
			Call(script, "Start");
		}
		foreach (Rigidbody2D body in objects.Select(gameObject => gameObject.GetComponent<Rigidbody2D>()).Where(body => body != null)) {
			body.transform.position += (Vector3)body.velocity * Time.deltaTime;
		}
		Triggers();
		// OnGUI runs once per frame here, after every Update; Unity may call it several times a
		// frame, once for each GUI event.
		foreach (string message in new[] { "Update", "OnGUI" }) {
			foreach (MonoBehaviour script in scripts.Where(script => script.enabled && script.started)) Call(script, message);
		}

		// The speaker: sounds are mixed after the frame, at the listener's volume then.
		time += Time.deltaTime;
		if (AudioListener.volume > 0) foreach (AudioClip clip in sounds) Console.WriteLine("sound " + clip.name);
		sounds.Clear();
		foreach (GameObject gameObject in objects) gameObject.destroyed = gameObject.removeAt <= time;
		objects.RemoveAll(gameObject => gameObject.destroyed);
		if (next != null) {
			string name = next;
			next = null;
			Load(name);
		}
	}

	// For tests: an empty scene, empty preferences, volume 1, no quit, the default screen.
	public static void Reset () {

		foreach (GameObject gameObject in objects) gameObject.destroyed = true;
		objects.Clear();
		next = null;
		quit = false;
		AudioListener.volume = 1;
		PlayerPrefs.Open(null);
		Screen.width = 1920;
		Screen.height = 1080;
		Screen.sleepTimeout = 0;
	}

	// Each pair of circles that begins to overlap tells both objects once.
	static void Triggers () {

		List<Collider2D> colliders = objects.Select(gameObject => gameObject.GetComponent<Collider2D>()).Where(collider => collider != null).ToList();
		HashSet<(Collider2D, Collider2D)> now = new();
		for (int i = 0; i < colliders.Count; i++) {
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider2D a = colliders[i], b = colliders[j];
				float x = a.transform.position.x - b.transform.position.x, y = a.transform.position.y - b.transform.position.y, reach = a.radius + b.radius;
				// Any two circles report an entry here, e.g. radii 0.5 and 0.1 once their centres
				// are under 0.6 apart; in Unity OnTriggerEnter2D needs one collider marked as a
				// trigger and a Rigidbody2D on one of the pair.
				if (x * x + y * y < reach * reach && now.Add((a, b)) && !overlaps.Contains((a, b))) {
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
			}
		}
		overlaps = now;
	}

	// A message goes by name to each component that has the method, private ones included.
	internal static void Send (GameObject gameObject, string message, params object[] args) {

		foreach (Component component in gameObject.components.ToList()) Call(component, message, args);
	}

	static void Call (Component component, string message, params object[] args) {

		MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}

public class Object {
	public string name;

	internal virtual bool Gone => false;

	// As in Unity, a destroyed object equals null.
	public static bool operator == (Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);

	public static bool operator != (Object a, Object b) => !(a == b);
	public override bool Equals (object other) => base.Equals(other);
	public override int GetHashCode () => base.GetHashCode();

	// Copies the object with its components and their fields, and wakes the copy at once.
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {

		GameObject source = original as GameObject ?? ((Component)original).gameObject;
		GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
		copy.transform.position = position;
		foreach (Component component in source.components) {
			Component part = (Component)component.MemberwiseClone();
			part.gameObject = copy;
			part.started = false;
			copy.components.Add(part);
		}
		Engine.Send(copy, "Awake");
		return original is Component ? copy.components[source.components.IndexOf((Component)original)] : copy;
	}

	/// <summary>
	/// Only a GameObject can be destroyed here: a Component argument throws InvalidCastException,
	/// where Unity removes just that component. Removal happens at the end of the frame in which
	/// time reaches Engine.time plus t, and an earlier pending time is kept.
	/// </summary>
	public static void Destroy (Object obj, float t = 0f) => ((GameObject)obj).removeAt = Math.Min(((GameObject)obj).removeAt, Engine.time + t);

	public static void DontDestroyOnLoad (Object target) => ((GameObject)target).kept = true;
}

public class GameObject : Object {
	public string tag = "Untagged";
	public readonly Transform transform;
	internal readonly List<Component> components = new();
	internal bool destroyed, kept;
	internal float removeAt = float.MaxValue;

	internal override bool Gone => destroyed;

	// A prefab stays outside the scene: not found, not updated, until it is instantiated.
	public GameObject (string name, bool prefab = false) {

		this.name = name;
		transform = new Transform { gameObject = this };
		if (!prefab) Engine.objects.Add(this);
	}

	public static GameObject Find (string name) => Engine.objects.FirstOrDefault(gameObject => gameObject.name == name);

	public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

	public T AddComponent<T> () where T : Component, new() {

		T component = new T { gameObject = this };
		components.Add(component);
		return component;
	}
}

public class Component : Object {
	public GameObject gameObject;
	internal bool started;

	internal override bool Gone => gameObject.destroyed;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;

	public T GetComponent<T> () => gameObject.GetComponent<T>();
	// A receiver is optional either way: the components without the method are skipped.
	public void BroadcastMessage (string methodName, SendMessageOptions options) => Engine.Send(gameObject, methodName);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component {
	public Vector3 position;
}

public struct Vector2 {
	public float x, y;

	public Vector2 (float x, float y) { this.x = x; this.y = y; }

	public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Nothing turns or draws here, so a rotation holds nothing.
public struct Quaternion {
	public static Quaternion identity => new Quaternion();
	public static Quaternion Euler (Vector3 euler) => identity;
}

public class Rigidbody2D : Component {
	public Vector2 velocity;

	// One physics step of 0.02 s on a mass of 1.
	public void AddForce (Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
}

// A circle around the object's position.
public class Collider2D : Component {
	public float radius = 0.5f;
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class AudioClip : Object { }

public class AudioSource : Behaviour {
	public AudioClip clip;

	public void Play () => Engine.sounds.Add(clip);
	public void PlayOneShot (AudioClip clip) => Engine.sounds.Add(clip);
}

public static class AudioListener {
	public static float volume = 1f;
}

// Sits at transform.position in viewport units; its text covers a fixed box a character.
public class GUIText : Behaviour {
	public string text = "";

	public bool HitTest (Vector3 screenPosition) {

		float x = transform.position.x * Screen.width, y = transform.position.y * Screen.height;
		// "PLAY" is hit within 80 pixels of its centre across and 40 up or down; Unity measures
		// the drawn text instead.
		return Math.Abs(screenPosition.x - x) <= text.Length * 20f && Math.Abs(screenPosition.y - y) <= 40f;
	}
}

public class Camera : Behaviour {
	public float orthographicSize = 5f;

	public static Camera main => Engine.objects.FirstOrDefault(gameObject => gameObject.tag == "MainCamera")?.GetComponent<Camera>();

	public Vector3 ScreenToWorldPoint (Vector3 position) {

		float unit = 2 * orthographicSize / Screen.height;
		return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
	}
}

public class ParticleSystem : Component {
	public float startLifetime = 1f;
}

public class Renderer : Component {
	public string sortingLayerName;
}

public static class Screen {
	public static int width = 1920, height = 1080, sleepTimeout;
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public enum TouchPhase { Began, Stationary }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

public enum KeyCode { Escape }

// Set by the start for each frame.
public static class Input {
	public static Touch[] touches = new Touch[0];
	public static readonly List<KeyCode> keys = new();

	public static int touchCount => touches.Length;
	public static Touch GetTouch (int index) => touches[index];
	public static bool GetKey (KeyCode key) => keys.Contains(key);
}

public static class Application {
	public static void LoadLevel (string name) => Engine.next = name;
	public static void Quit () => Engine.quit = true;
}

// Unset keys read 0 and ""; each change is written to the file that Open names, if any.
public static class PlayerPrefs {
	static readonly Dictionary<string, object> values = new();
	static string file;

	public static void Open (string path) {

		file = path;
		values.Clear();
		foreach (string[] part in File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')) : new string[0][]) {
			values[part[1]] = part[0] == "int" ? int.Parse(part[2]) : part[2];
		}
	}

	public static int GetInt (string key) => values.GetValueOrDefault(key) as int? ?? 0;
	public static string GetString (string key) => values.GetValueOrDefault(key) as string ?? "";
	public static void SetInt (string key, int value) => Set(key, value);
	public static void SetString (string key, string value) => Set(key, value);

	static void Set (string key, object value) {

		values[key] = value;
		if (file != null) File.WriteAllLines(file, values.Select(pair => (pair.Value is int ? "int\t" : "string\t") + pair.Key + "\t" + pair.Value));
	}
}

public static class Time {
	/// <summary>
	/// Fixed here; in Unity it is the measured length of the last frame.
	/// </summary>
	public static float deltaTime = 1f / 60f;
}

public static class Mathf {
	public static float SmoothStep (float from, float to, float t) {

		t = Math.Clamp(t, 0f, 1f);
		t = t * t * (3f - 2f * t);
		return to * t + from * (1f - t);
	}
}

public static class Random {
	static readonly System.Random random = new();

	public static int Range (int min, int max) => random.Next(min, max);
	/// <summary>
	/// The float Range never returns max here, while Unity's can.
	/// </summary>
	public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Debug {
	public static void LogError (object message) => Console.Error.WriteLine(message);
}
