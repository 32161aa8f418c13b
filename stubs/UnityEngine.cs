// A plain stand-in for the Unity engine, not the engine: only what src/ and example/ call, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public virtual string name { get; set; }
	internal bool destroyed;
	public static implicit operator bool (Object o) => o != null && !o.destroyed;

	// Public fields are copied, pointing into the copy where they pointed into the original.
	public static GameObject Instantiate (GameObject original, Vector3? position = null, Quaternion rotation = default) {
		var map = new Dictionary<Object, Object> ();
		var copy = Copy (original, map);
		copy.name += "(Clone)";
		// Only public fields are copied, and the copy's components are new instances; Unity also
		// copies serialized private fields.
		foreach (var (from, to) in map)
			foreach (var field in from.GetType ().GetFields ()) {
				var value = field.GetValue (from);
				field.SetValue (to, value is Object o && map.TryGetValue (o, out var inCopy) ? inCopy : value);
			}
		// The rotation argument is ignored, unlike Unity, which sets the clone's rotation.
		copy.transform.position = position ?? copy.transform.position;
		return copy;
	}

	static GameObject Copy (GameObject original, Dictionary<Object, Object> map) {
		var copy = new GameObject (original.name) { activeSelf = original.activeSelf };
		map[original] = copy;
		map[original.transform] = copy.transform;
		foreach (var c in original.components.Skip (1)) map[c] = copy.Add ((Component)Activator.CreateInstance (c.GetType ()));
		foreach (Transform child in original.transform) Copy (child.gameObject, map).transform.parent = copy.transform;
		return copy;
	}

	/// <summary>
	/// Only a GameObject can be passed here; a component throws InvalidCastException, unlike Unity,
	/// which removes the component.
	/// </summary>
	public static void Destroy (Object o) => Engine.doomed.Add ((GameObject)o);
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name => gameObject.name;
	public string tag => gameObject.tag;
	public Rigidbody rigidbody => GetComponent<Rigidbody> ();
	public T GetComponent<T> () => gameObject.GetComponent<T> ();
	public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal bool started;
	public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);
}

public class GameObject : Object {
	public string tag;
	public bool asset { get; set; } // a prefab: never live, only copied by Instantiate
	public bool activeSelf { get; internal set; } = true;
	internal List<Component> components = new ();

	public GameObject (string name) {
		this.name = name;
		Add (new Transform ());
		Engine.objects.Add (this);
	}

	public Transform transform => (Transform)components[0];
	// In the scene and active, with its parents.
	internal bool live => !destroyed && activeSelf && (transform.parent == null ? !asset : transform.parent.gameObject.live);
	string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;
	public void SetActive (bool value) => activeSelf = value;
	public T AddComponent<T> () where T : Component, new() => (T)Add (new T ());
	internal Component Add (Component c) { c.gameObject = this; components.Add (c); return c; }
	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
	public T GetComponentInChildren<T> () => transform.children.Where (t => t.gameObject.activeSelf).Select (t => t.gameObject.GetComponentInChildren<T> ()).Prepend (GetComponent<T> ()).FirstOrDefault (c => c != null);
	public static GameObject Find (string path) => Engine.objects.FirstOrDefault (g => g.live && ("/" + g.path).EndsWith ("/" + path));
}

// Rotations are stored but not applied: every one in the game is the identity.
public class Transform : Component, IEnumerable {
	Transform above;
	internal List<Transform> children = new ();
	public Vector3 localPosition;
	public Quaternion localRotation, rotation;

	// Keeps the world position, as the engine does.
	public Transform parent {
		get => above;
		set {
			var p = position;
			above?.children.Remove (this);
			(above = value)?.children.Add (this);
			position = p;
		}
	}
	public Vector3 position {
		get => above == null ? localPosition : above.position + localPosition;
		set => localPosition = above == null ? value : value - above.position;
	}
	public Vector3 forward => new (0, 0, 1);
	public Vector3 up => new (0, 1, 0);
	public Vector3 right => new (1, 0, 0);
	public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public Quaternion rotation;
	public void AddForce (Vector3 force) => velocity += force * Time.deltaTime;
	public void AddTorque (Vector3 torque) => angularVelocity += torque * Time.deltaTime;
}

public class Collider : Component { public float radius = 0.5f; public bool isTrigger; }

public class Collision { public Collider collider; }

public class NavMeshAgent : Behaviour {
	public float speed = 3.5f;
	/// <summary>
	/// The agent moves straight at the destination at its speed, with no path or acceleration,
	/// unlike Unity's agent, which plans over a NavMesh.
	/// </summary>
	public Vector3? destination;
}

public class Animator : Behaviour {
	Dictionary<string, bool> flags = new ();
	public void SetBool (string name, bool value) => flags[name] = value;
	public bool GetBool (string name) => flags.GetValueOrDefault (name);
}

public class AudioClip : Object {
	public float length;
	public AudioClip (string name, float length) => (this.name, this.length) = (name, length);
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	/// <summary>
	/// Plays nothing: it writes the clip's name, which is the text the tests search for.
	/// </summary>
	public void Play () => Console.WriteLine ($"sound {clip.name}");
	public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => Console.WriteLine ($"sound {clip.name} at {position}");
}

public class WaitForSeconds (float seconds) { internal float seconds = seconds; }

public static class Debug { public static void Log (object message) => Console.WriteLine (message); }

public static class Mathf { public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1); }

public static class Random {
	static System.Random random = new ();
	public static float Range (float min, float max) => min + random.NextSingle () * (max - min);
	public static int Range (int min, int max) => random.Next (min, max);
}

public static class Time {
	public static float time { get; internal set; }
	public static int frameCount { get; internal set; }
	/// <summary>
	/// Every frame lasts a fixed 0.02 s, unlike Unity, where deltaTime varies.
	/// </summary>
	public static float deltaTime => 0.02f;
}

public struct Vector3 (float x, float y, float z) {
	public float x = x, y = y, z = z;
	public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
	public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator * (Vector3 a, float d) => new (a.x * d, a.y * d, a.z * d);
	public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion { public static Quaternion identity => new (); }

// The frame loop: the start and the tests run the game through it.
public static class Engine {
	internal static List<GameObject> objects = new (), doomed = new ();
	static List<(MonoBehaviour by, IEnumerator routine, float at)> routines = new ();
	static HashSet<(Collider, Collider)> contacts = new ();

	public static void Clear () {
		(objects, doomed, routines, contacts) = (new (), new (), new (), new ());
		Time.time = Time.frameCount = 0;
	}

	public static void Run (float seconds) {
		for (int n = (int)MathF.Round (seconds / Time.deltaTime); n > 0; n--) Frame ();
	}

	static List<T> Live<T> () => objects.Where (g => g.live).SelectMany (g => g.components.OfType<T> ()).ToList ();

	static void Frame () {
		Time.time = ++Time.frameCount * Time.deltaTime;
		var behaviours = Live<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		foreach (var b in behaviours.Where (b => !b.started)) {
			b.started = true;
			Send (b, "Start");
		}
		behaviours.ForEach (b => Send (b, "Update"));
		var waiting = routines;
		routines = new ();
		foreach (var r in waiting.Where (r => r.by.gameObject.live))
			if (Time.time + 0.001f >= r.at) Resume (r.by, r.routine); else routines.Add (r);
		foreach (var body in Live<Rigidbody> ()) body.transform.position += body.velocity * Time.deltaTime;
		foreach (var agent in Live<NavMeshAgent> ().Where (a => a.enabled && a.destination != null)) {
			var way = agent.destination.Value - agent.transform.position;
			agent.transform.position += way * MathF.Min (1, agent.speed * Time.deltaTime / way.magnitude);
		}
		Touch (Live<Collider> ());
		doomed.ForEach (Kill);
		doomed.Clear ();
	}

	// Each new overlap of two colliders, one of them with a Rigidbody, is a contact.
	static void Touch (List<Collider> colliders) {
		var before = contacts;
		contacts = new ();
		for (int i = 0; i < colliders.Count; i++)
			foreach (var b in colliders.Skip (i + 1)) {
				var a = colliders[i];
				if (!(a.rigidbody || b.rigidbody) || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
				contacts.Add ((a, b));
				if (before.Contains ((a, b))) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				void Enter (Collider one, Collider other) {
					foreach (var m in one.gameObject.components.OfType<MonoBehaviour> ().ToList ())
						Send (m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision { collider = other });
				}
				Enter (a, b);
				Enter (b, a);
			}
	}

	static void Kill (GameObject g) {
		foreach (Transform child in g.transform) Kill (child.gameObject);
		g.components.ForEach (c => c.destroyed = true);
		(g.destroyed, g.transform.parent) = (true, null);
		objects.Remove (g);
	}

	internal static void Resume (MonoBehaviour by, IEnumerator routine) {
		if (routine.MoveNext ()) routines.Add ((by, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
	}

	// Message methods are found by name, whatever their access (a base class's private ones aside).
	static void Send (MonoBehaviour b, string message, params object[] arguments) => b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, arguments);
}
