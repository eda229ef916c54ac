// Stand-in for the Unity engine's object model (UnityEngine): objects, components, transforms,
// messages, coroutines and the frame loop that the start drives. A plain replacement so the game's
// scripts run without Unity; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type requiredType;
		public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame; a GameObject goes with its children.</summary>
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) Engine.pendingDestroy.Add(obj);
		}

		/// <summary>
		/// Copies the whole hierarchy with each component's fields (references inside the copied
		/// hierarchy point at the copies), names it NAME(Clone), makes it active and wakes it.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(null, copies);
			copy.name = source.name + "(Clone)";
			// The copy is always made active here; Unity keeps the original's active state, so an
			// inactive original gives an inactive copy.
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object c in copies.Values)
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object target;
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && copies.TryGetValue(v, out target))
							f.SetValue(c, target);
					}
			// Awake goes to every copied behaviour, including those under inactive children, while
			// Unity wakes only behaviours active in the hierarchy and also calls OnEnable.
			foreach (Object c in copies.Values.ToList())
				if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, "Awake");
			return copies[original];
		}

		/// <summary>Components of active objects, disabled ones too, as an array of the type asked for.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.ActiveComponents().Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes: unlike Unity, no OnEnable, OnDisable or deferred Awake runs, and
		/// the object's coroutines keep going.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.requiredType) == null) AddComponent(r.requiredType);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Call((MonoBehaviour)c, "Awake");
			return c;
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.activeSelf = activeSelf;
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c != transform))
			{
				// MemberwiseClone copies every field, private and non-serialized ones too, where
				// Unity's Instantiate copies only serialized fields.
				Component cc = (Component)c.Copy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).started = false;
				copy.components.Add(cc);
				copies[c] = cc;
			}
			foreach (Transform child in transform) child.gameObject.CopyTree(copy.transform, copies);
			return copy;
		}

		public void SendMessage(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options); }

		/// <summary>
		/// Calls the method of that name, public or private, with 0 or 1 parameter, on every
		/// behaviour of the object; one that returns IEnumerator runs as a coroutine.
		/// </summary>
		void Send(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Engine.Find(b.GetType(), methodName);
				if (m == null || b.destroyed) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object result = Engine.Invoke(b, m, ps.Length == 0 ? null : new[] { Engine.Fit(value, ps[0].ParameterType) });
				if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.ActiveObjects().FirstOrDefault(o => o.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.ActiveObjects().FirstOrDefault(o => o.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.ActiveObjects().Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool stopped;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			// Parent scale plays no part in position, unlike Unity, where a parent's localScale
			// scales its children's positions.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Vector3 v = new Vector3(x, y, z);
			position += relativeTo == Space.World ? v : rotation * v;
		}
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		/// <summary>
		/// Only direct children match, by exact name; Unity's Transform.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	/// <summary>
	/// The host's side of the engine: the scene's objects and one call that runs a frame of a fixed
	/// 0.02 s: Start where due, Update, waiting coroutines, LateUpdate, OnGUI, then the objects
	/// destroyed in the frame go.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static int frame;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Layer names by number, as the project's settings give them.</summary>
		public static string[] LayerNames = new string[32];

		public static void Reset()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			frame = 0;
			Time.time = 0;
			Time.deltaTime = FrameTime;
			LayerNames = new string[32];
			Input.Clear();
			GUI.controls.Clear();
			Random.Reset();
		}

		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(o => o.activeInHierarchy); }
		internal static IEnumerable<Component> ActiveComponents() { return ActiveObjects().SelectMany(o => o.components); }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		/// <summary>
		/// Unlike Unity's loop, there is no FixedUpdate, OnEnable or OnDisable, and OnGUI runs once
		/// per frame rather than once per GUI event.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			List<MonoBehaviour> live = ActiveComponents().OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(Runs).ToList())
				if (!b.started)
				{
					b.started = true;
					object result = Call(b, "Start");
					if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
				}
			foreach (MonoBehaviour b in live.Where(b => b.started)) if (Runs(b)) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner.destroyed || c.stopped) coroutines.Remove(c);
				else if (c.resumeFrame <= frame && c.resumeTime <= Time.time + 1e-4f && !Step(c)) coroutines.Remove(c);
			foreach (MonoBehaviour b in live.Where(b => b.started)) if (Runs(b)) Call(b, "LateUpdate");
			GUI.controls.Clear();
			foreach (MonoBehaviour b in live.Where(b => b.started)) if (Runs(b)) Call(b, "OnGUI");
			foreach (Object o in pendingDestroy.ToList()) Remove(o);
			pendingDestroy.Clear();
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static void Remove(Object o)
		{
			if (o is Component)
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			if (!(o is GameObject)) { o.destroyed = true; return; }
			GameObject go = (GameObject)o;
			foreach (Transform child in go.transform) Remove(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static void StopCoroutines(MonoBehaviour owner) { foreach (Coroutine c in coroutines) if (c.owner == owner) c.stopped = true; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs to the next yield; false once the body has ended.</summary>
		static bool Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); return false; }
			if (!more) return false;
			// Only WaitForSeconds delays beyond one frame; any other yielded value, a Coroutine
			// included, resumes next frame, where Unity would wait for a yielded coroutine to
			// finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frame + 1;
			c.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		/// <summary>Calls an engine message with no argument, if the behaviour has it.</summary>
		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			return m == null ? null : Invoke(b, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		/// <summary>Like the engine, a script's exception is logged and the frame goes on.</summary>
		static void Report(Exception e)
		{
			string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where.Trim());
		}

		internal static object Fit(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
