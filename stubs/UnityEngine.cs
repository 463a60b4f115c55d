// Stand-in for the Unity engine, which cannot run here: not Unity, only the members that the scripts, the example
// and the tests call, and a frame step that the host drives. No rendering, no collisions, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Degrees; turns about Z, then X, then Y.
		public static Quaternion Euler (float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator * (Quaternion a, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf {
		public static int Max (int a, int b) => Math.Max(a, b);
		public static int Min (int a, int b) => Math.Min(a, b);
		public static float Sqrt (float f) => MathF.Sqrt(f);
	}

	public enum KeyCode { S }

	public static class Input {
		internal static KeyCode[] held = {};
		public static bool GetKey (KeyCode key) => held.Contains(key);
	}

	public static class Time {
		public static float realtimeSinceStartup { get; internal set; }
	}

	public class Object {
		// Copies the object, with its components and their field values, into the scene.
		public static GameObject Instantiate (GameObject original) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.SetActive(original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1)) copy.components.Add(c.CopyTo(copy));
			return copy;
		}
		public static void Destroy (GameObject obj) {
			Engine.objects.Remove(obj);
			obj.transform.parent = null;
		}
	}

	public class GameObject : Object {
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		// A new object goes into the scene, as in Unity.
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public static GameObject Find (string name) => Engine.objects.Find(o => o.name == name);
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
		// The object itself and every object below it.
		public T[] GetComponentsInChildren<T> () => Below(transform).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		static IEnumerable<Transform> Below (Transform t) => t.children.SelectMany(Below).Prepend(t);
		internal Component CopyTo (GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	// Positions are world positions: a parent only groups its children.
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		// Turns about the object's own axes, in degrees.
		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal void Call (string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;	// angularVelocity in radians a second
	}

	// The engine's own part, driven by the host (the example and the tests): the scene's objects and the frame step.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static int frames;

		public static void NewScene () {
			objects.Clear();
			frames = 0;
			Time.realtimeSinceStartup = 0;
		}

		// One frame of 1/60 s, with the given keys held down: Start once before the first Update, then Update on each
		// active MonoBehaviour, then each Rigidbody moves by its velocity and turns by its angular velocity.
		public static void Step (params KeyCode[] held) {
			const float dt = 1 / 60f;
			Input.held = held;
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeSelf && objects.Contains(b.gameObject))) b.Call("Update");
			foreach (Rigidbody body in objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody>())) {
				Vector3 turn = body.angularVelocity * (dt * 180 / MathF.PI);
				body.transform.position += body.velocity * dt;
				body.transform.rotation = Quaternion.Euler(turn.x, turn.y, turn.z) * body.transform.rotation;
			}
			Time.realtimeSinceStartup = ++frames * dt;
			Input.held = new KeyCode[0];
		}
	}
}

namespace UnityEngine.UI {
	public class Button : Component {
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
		public class ButtonClickedEvent {
			Action listeners;
			public void AddListener (Action call) { listeners += call; }
			public void Invoke () { listeners?.Invoke(); }
		}
	}

	public class Text : Component {
		public string text;
	}
}
