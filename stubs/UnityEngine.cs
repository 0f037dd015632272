// Stand-in for the Unity engine, written for this project so the game's scripts build and run on plain .NET.
// It is not the real UnityEngine library: only the small part of its API that the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Destruction happens at once in this stub, taking the object and its components out of
		/// the frame loop, while Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
				go.DestroyTree();
			else if (o is Component c && !(c is Transform) && c.gameObject != null)
				c.gameObject.RemoveComponent(c);
			else if (o != null)
				o.destroyed = true;
		}

		public override string ToString() => name;
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default(T);

		/// <summary>
		/// This stub searches inactive child objects too, while Unity's call without
		/// includeInactive skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(go.GetComponents<T>());
			foreach (Transform child in transform)
				list.AddRange(child.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		internal bool Live => !destroyed && go != null && go.activeInHierarchy && (!(this is Behaviour b) || b.enabled);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();

		readonly List<Component> components = new List<Component>();
		bool active = true;

		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			roots.Add(this);
		}

		/// <summary>
		/// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		/// <summary>
		/// Awake waits for the next Engine.Step here, while Unity calls it inside AddComponent when
		/// the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			return c;
		}

		void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		internal void RemoveComponent(Component c)
		{
			components.Remove(c);
			Engine.components.Remove(c);
			c.destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}

		internal void DestroyTree()
		{
			if (destroyed)
				return;
			transform.Detach();
			MarkDestroyed();
		}

		void MarkDestroyed()
		{
			destroyed = true;
			foreach (var c in components) {
				c.destroyed = true;
				Engine.components.Remove(c);
			}
			foreach (var child in transform.children)
				child.gameObject.MarkDestroyed();
		}

		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			if (path.IndexOf('/') >= 0) {
				string p = path.TrimStart('/');
				int cut = p.IndexOf('/');
				string first = cut < 0 ? p : p.Substring(0, cut);
				foreach (var root in roots) {
					if (root.name != first)
						continue;
					var t = cut < 0 ? root.transform : root.transform.Find(p.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (var root in roots) {
				var found = FindByName(root.transform, path);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject FindByName(Transform t, string name)
		{
			if (!t.gameObject.activeSelf)
				return null;
			if (t.name == name)
				return t.gameObject;
			foreach (var child in t.children) {
				var found = FindByName(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		// Stand-in helper, not Unity: empties the scene and resets time, random and the frame loop.
		public static void DestroyAll()
		{
			foreach (var root in roots.ToArray())
				root.DestroyTree();
			roots.Clear();
			Engine.Reset();
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			Detach();
			_parent = p;
			if (p != null)
				p.children.Add(this);
			else
				GameObject.roots.Add(gameObject);
			if (worldPositionStays) {
				position = world;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x, localScale.x), Div(scale.y, ps.y, localScale.y), Div(scale.z, ps.z, localScale.z));
			}
		}

		internal void Detach()
		{
			if (_parent != null)
				_parent.children.Remove(this);
			else
				GameObject.roots.Remove(gameObject);
			_parent = null;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/')) {
				Transform next = null;
				foreach (var child in t.children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) => Find(path);

		public Vector3 lossyScale => _parent == null ? localScale : Mul(_parent.lossyScale, localScale);

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set {
				if (_parent == null) {
					localPosition = value;
					return;
				}
				Vector3 d = value - _parent.position, s = _parent.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x, localPosition.x), Div(d.y, s.y, localPosition.y), Div(d.z, s.z, localPosition.z));
			}
		}

		/// <summary>
		/// Transform has no rotation in this stub, so points map through position and scale only,
		/// unlike Unity, which also applies rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + Mul(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = p - position, s = lossyScale;
			return new Vector3(Div(d.x, s.x, 0), Div(d.y, s.y, 0), Div(d.z, s.z, 0));
		}

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Div(float a, float b, float fallback) => b == 0 ? fallback : a / b;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized { get { var v = this; v.Normalize(); return v; } }

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? this / m : zero;
		}

		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 d = target - current;
			float sq = d.sqrMagnitude;
			if (sq == 0 || (maxDistanceDelta >= 0 && sq <= maxDistanceDelta * maxDistanceDelta))
				return target;
			return current + d / (float)Math.Sqrt(sq) * maxDistanceDelta;
		}

		public static float Angle(Vector2 from, Vector2 to)
		{
			float den = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (den < 1e-15f)
				return 0;
			return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / den, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public Vector3 normalized { get { var v = this; v.Normalize(); return v; } }

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? this / m : zero;
		}

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float sq = d.sqrMagnitude;
			if (sq == 0 || (maxDistanceDelta >= 0 && sq <= maxDistanceDelta * maxDistanceDelta))
				return target;
			return current + d / (float)Math.Sqrt(sq) * maxDistanceDelta;
		}

		public static float Angle(Vector3 from, Vector3 to)
		{
			float den = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (den < 1e-15f)
				return 0;
			return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / den, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);

		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
		public static float Sign(float f) => f >= 0 ? 1f : -1f;
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static bool Approximately(float a, float b) => Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8);

		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		const int DefaultSeed = 12345;
		/// <summary>
		/// The seed is fixed, so each run and each DestroyAll give the same sequence, unlike Unity,
		/// whose starting seed changes between runs.
		/// </summary>
		static System.Random rng = new System.Random(DefaultSeed);

		public static void InitState(int seed) { rng = new System.Random(seed); }
		internal static void Reset() { InitState(DefaultSeed); }

		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * value;

		// Next() tops out at int.MaxValue - 1, so both ends are reachable.
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
	}

	public static class Time
	{
		public const float Step = 0.02f;

		/// <summary>
		/// Every frame lasts exactly Step seconds here, unlike Unity, where deltaTime follows the
		/// real length of each frame.
		/// </summary>
		public static float deltaTime => Step;
		public static float fixedDeltaTime => Step;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		// No sound files exist: every path gives a blank clip of that name.
		public static Object Load(string path)
		{
			// Unity returns null when no asset exists at the path; here the first call makes and
			// caches a clip, so repeated loads share one object.
			if (!clips.TryGetValue(path, out var clip))
				clips[path] = clip = new AudioClip { name = path };
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }
		// Stand-in helper: the clip given to the last Play().
		public AudioClip playedClip { get; private set; }

		/// <summary>
		/// No audio plays, and isPlaying stays true until Stop, whereas Unity clears it when a clip
		/// that does not loop finishes.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			playedClip = clip;
		}

		public void Stop() { isPlaying = false; }
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Only the kinematic flag exists here: no gravity, velocity or movement is simulated,
		/// unlike Unity's Rigidbody2D.
		/// </summary>
		public bool isKinematic;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		// Stand-in helper: the world-space box; false when the collider is empty.
		public virtual bool WorldBox(out Vector2 min, out Vector2 max)
		{
			min = max = Vector2.zero;
			return false;
		}

		public bool OverlapPoint(Vector2 point)
		{
			if (!Live || !WorldBox(out var min, out var max))
				return false;
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}

		public bool IsTouching(Collider2D other) => other != null && Live && other.Live && Overlaps(other);

		internal bool Overlaps(Collider2D other)
		{
			if (!WorldBox(out var a0, out var a1) || !other.WorldBox(out var b0, out var b1))
				return false;
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
		}

		public Rigidbody2D attachedRigidbody
		{
			get {
				for (var t = transform; t != null; t = t.parent) {
					var rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>
		/// The box stays aligned to the axes and ignores rotation, unlike Unity's BoxCollider2D,
		/// which turns with its object.
		/// </summary>
		public override bool WorldBox(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
			min = centre - half;
			max = centre + half;
			return half.x > 0 && half.y > 0;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;

		public Transform transform => collider?.transform;

		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Engine.components) {
				if (!(c is BoxCollider2D box) || !box.Live || (layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				if (box.WorldBox(out var min, out var max) && Slab(origin, dir, distance, min, max, out float t))
					hits.Add(new RaycastHit2D { collider = box, point = origin + dir * t, distance = t });
			}
			// List.Sort is not stable; insertion keeps creation order among equal distances.
			for (int i = 1; i < hits.Count; i++)
				for (int j = i; j > 0 && hits[j].distance < hits[j - 1].distance; j--)
					(hits[j], hits[j - 1]) = (hits[j - 1], hits[j]);
			return hits.ToArray();
		}

		static bool Slab(Vector2 o, Vector2 d, float distance, Vector2 min, Vector2 max, out float t)
		{
			float t0 = 0, t1 = distance;
			t = 0;
			for (int axis = 0; axis < 2; axis++) {
				float oo = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Math.Abs(dd) < 1e-12f) {
					if (oo < lo || oo > hi)
						return false;
					continue;
				}
				float a = (lo - oo) / dd, b = (hi - oo) / dd;
				if (a > b)
					(a, b) = (b, a);
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1)
					return false;
			}
			t = t0;
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"TARGET", "ITEM", "PIG", "LITTLE_PIG", "OBSTACLE",
		};

		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames) {
				int l = NameToLayer(n);
				if (l >= 0)
					mask |= 1 << l;
			}
			return mask;
		}
	}

	public static class Debug
	{
		// Stand-in helper: Log prints only when this is set.
		public static bool enabled;

		public static void Log(object message)
		{
			// Unlike Unity, which logs every call, this stub drops messages while enabled is false
			// and otherwise writes them to standard error.
			if (enabled)
				Console.Error.WriteLine(message);
		}
	}

	// Stand-in helper, not a Unity class: the frame loop that Unity would run.
	public static class Engine
	{
		internal static readonly List<Component> components = new List<Component>();

		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Type[] noArgs = new Type[0];
		static readonly Type[] colliderArg = { typeof(Collider2D) };

		internal static void Reset()
		{
			components.Clear();
			touching.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Random.Reset();
		}

		public static void Run(int steps)
		{
			for (int i = 0; i < steps; i++)
				Step();
		}

		/// <summary>
		/// Each step runs FixedUpdate exactly once before Update, and never calls OnEnable,
		/// OnDisable, LateUpdate or OnDestroy, all of which Unity does; components added during a
		/// step wait for the next one, because the loops walk a copy taken at the start.
		/// </summary>
		public static void Step()
		{
			var all = components.ToArray();
			foreach (var c in all)
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) {
					c.awoken = true;
					Send(c, "Awake");
				}
			foreach (var c in all)
				if (c.awoken && !c.started && c.Live) {
					c.started = true;
					Send(c, "Start");
				}
			foreach (var c in all)
				if (c is MonoBehaviour && c.started && c.Live)
					Send(c, "FixedUpdate");
			Triggers();
			foreach (var c in all)
				if (c is MonoBehaviour && c.started && c.Live)
					Send(c, "Update");
			Time.time += Time.deltaTime;
			Time.frameCount++;
		}

		/// <summary>
		/// Any two overlapping live colliders get trigger messages here, with no isTrigger flag and
		/// no rigidbody needed, unlike Unity, which needs a trigger collider and a Rigidbody2D on
		/// at least one side.
		/// </summary>
		static void Triggers()
		{
			var cols = new List<Collider2D>();
			foreach (var c in components)
				if (c is Collider2D col && col.Live)
					cols.Add(col);
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++) {
				var a = cols[i];
				var ra = a.attachedRigidbody;
				for (int j = i + 1; j < cols.Count; j++) {
					var b = cols[j];
					if (ra != null && ra == b.attachedRigidbody)
						continue;
					if (!a.Overlaps(b))
						continue;
					now.Add((a, b));
					string msg = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					SendTrigger(a, b, msg);
					SendTrigger(b, a, msg);
				}
			}
			foreach (var pair in touching)
				if (!now.Contains(pair)) {
					SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit2D");
					SendTrigger(pair.Item2, pair.Item1, "OnTriggerExit2D");
				}
			touching = now;
		}

		static void SendTrigger(Collider2D self, Collider2D other, string msg)
		{
			if (self.destroyed)
				return;
			var args = new object[] { other };
			SendToObject(self.gameObject, msg, args);
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject)
				SendToObject(rb.gameObject, msg, args);
		}

		static void SendToObject(GameObject go, string msg, object[] args)
		{
			// Disabled behaviours are skipped here, while Unity still sends trigger messages to
			// disabled MonoBehaviours.
			foreach (var mb in go.GetComponents<MonoBehaviour>())
				if (mb.enabled && !mb.destroyed)
					Send(mb, msg, args);
		}

		static void Send(Component c, string msg, object[] args = null)
		{
			var m = FindMethod(c.GetType(), msg, args == null ? noArgs : colliderArg);
			// An exception thrown by a message stops the whole step here, while Unity logs it and
			// goes on; a Start written as a coroutine only returns an enumerator that never runs,
			// where Unity would run it as a coroutine.
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static MethodInfo FindMethod(Type type, string name, Type[] sig)
		{
			if (methods.TryGetValue((type, name), out var found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(Component); t = t.BaseType) {
				found = t.GetMethod(name, flags, null, sig, null);
				if (found != null)
					break;
			}
			methods[(type, name)] = found;
			return found;
		}
	}
}
