// Stand-in for the Unity engine's built-in components and services (UnityEngine): cameras, rays
// against sphere colliders and terrain height fields, terrains, textures, the immediate-mode GUI
// (recorded, not drawn) and input that the start sets. A plain replacement so the game's scripts
// run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }
	public enum WrapMode { Default, Once, Loop }
	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum TerrainLighting { Pixel, Vertex }

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 screen; in Unity these report the real window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	/// <summary>What the start sets before it runs frames.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static bool mouseWentDown, mouseHeld;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseWentDown; }
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && mouseHeld; }
		/// <summary>
		/// An axis that was never set gives 0 here; Unity throws an ArgumentException for an axis
		/// name missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }

		internal static void Clear()
		{
			mousePosition = Vector3.zero;
			mouseWentDown = mouseHeld = false;
			keysHeld.Clear();
			axes.Clear();
		}
	}

	public class GUIStyle { }
	public class GUISkin { public GUIStyle button = new GUIStyle(); }

	/// <summary>One control drawn in the last OnGUI pass.</summary>
	public struct GUIControl
	{
		public string kind, text;
		public Rect rect;
		public override string ToString() { return kind + " \"" + text + "\" " + rect; }
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static List<GUIControl> controls = new List<GUIControl>();

		static void Record(string kind, Rect rect, string text) { controls.Add(new GUIControl { kind = kind, rect = rect, text = text }); }

		/// <summary>True when the left button went down this frame inside the rect (GUI y runs from the top).</summary>
		public static bool Button(Rect position, string text)
		{
			// Here the button is true in the frame the left button goes down inside it; Unity's
			// GUI.Button returns true when the button is released over it.
			Record("Button", position, text);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, ""); }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Does nothing in this stub, so controls drawn after it are recorded unrotated; Unity
		/// rotates the GUI matrix for later controls.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>A new texture is a blank opaque grey; reads and writes outside it wrap.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat(new Color(0.5f, 0.5f, 0.5f), width * height).ToArray();
		}
		int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public void Apply() { }
	}

	public class Font : Object { }
	public class AnimationClip : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class Light : Behaviour { }
	public class Rigidbody : Component { public bool freezeRotation; }

	public class LineRenderer : Component
	{
		Vector3[] points = new Vector3[0];
		public int positionCount { get { return points.Length; } }
		public void SetVertexCount(int count) { Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class AnimationState
	{
		public string name;
		public bool enabled;
		public WrapMode wrapMode;
		public float weight;
	}

	/// <summary>A state is made on its first use by name.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states;
		/// <summary>
		/// Unity's indexer gives null for a name with no clip; this stub makes a new state instead.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name };
				return states[name];
			}
		}
		public IEnumerator GetEnumerator() { return (states ?? new Dictionary<string, AnimationState>()).Values.ToList().GetEnumerator(); }
	}

	/// <summary>A perspective camera with a vertical field of view, over the whole screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		static IEnumerable<Camera> Enabled()
		{
			return Engine.ActiveComponents().OfType<Camera>().Where(c => c.enabled);
		}
		public static Camera main { get { return Enabled().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return Enabled().ToArray(); } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2, (local.y / (local.z * TanHalf) + 1) / 2, local.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public float radius = 0.5f;
	}
	public class SphereCollider : Collider { }
	/// <summary>Hit by rays as a sphere of its radius.</summary>
	public class CharacterController : Collider { }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Transform transform;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.LayerNames, layerName); }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, ~4);
		}

		/// <summary>
		/// The nearest hit among the sphere colliders (a ray that starts inside one does not hit
		/// it) and enabled terrains of active objects, within the layer mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (GameObject o in Engine.ActiveObjects().Where(o => (layerMask & (1 << o.layer)) != 0))
				foreach (Component c in o.components)
				{
					float t = float.PositiveInfinity;
					// Every collider, CharacterController included, is hit as a sphere of its
					// radius around its center, ignoring scale; Unity hits each collider by its
					// own shape.
					if (c is Collider && ((Collider)c).enabled) t = HitSphere(ray, (Collider)c);
					else if (c is Terrain && ((Terrain)c).enabled) t = ((Terrain)c).Hit(ray, Math.Min(distance, hitInfo.distance));
					if (t <= distance && t < hitInfo.distance)
						hitInfo = new RaycastHit { distance = t, point = ray.GetPoint(t), transform = o.transform };
				}
			return hitInfo.transform != null;
		}

		static float HitSphere(Ray ray, Collider c)
		{
			Vector3 oc = ray.origin - (c.transform.position + c.transform.rotation * c.center);
			float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - c.radius * c.radius;
			if (cc <= 0 || b * b - cc < 0) return float.PositiveInfinity;
			float t = -b - (float)Math.Sqrt(b * b - cc);
			return t >= 0 ? t : float.PositiveInfinity;
		}
	}

	/// <summary>A height field of 33 by 33 samples in 0..1, scaled by size.</summary>
	public class TerrainData : Object
	{
		public Vector3 size = new Vector3(1000, 600, 1000);
		float[,] heights = new float[33, 33];

		/// <summary>heights[z, x], as the engine orders them.</summary>
		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			for (int i = 0; i < values.GetLength(0); i++)
				for (int j = 0; j < values.GetLength(1); j++)
					heights[yBase + i, xBase + j] = values[i, j];
		}

		/// <summary>Height above the terrain's base at x and z (0..1 across it), bilinear.</summary>
		internal float Height(float u, float v)
		{
			int n = heights.GetLength(0) - 1;
			float fx = Mathf.Clamp(u, 0, 1) * n, fz = Mathf.Clamp(v, 0, 1) * n;
			int x = Math.Min((int)fx, n - 1), z = Math.Min((int)fz, n - 1);
			float tx = fx - x, tz = fz - z;
			float near = heights[z, x] * (1 - tx) + heights[z, x + 1] * tx;
			float far = heights[z + 1, x] * (1 - tx) + heights[z + 1, x + 1] * tx;
			return (near * (1 - tz) + far * tz) * size.y;
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public float treeDistance, basemapDistance, detailObjectDistance;
		public TerrainLighting lighting;

		public static Terrain activeTerrain
		{
			get { return Engine.ActiveComponents().OfType<Terrain>().FirstOrDefault(t => t.enabled); }
		}

		public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
		{
			GameObject go = new GameObject("Terrain");
			go.AddComponent<Terrain>().terrainData = assignTerrain;
			return go;
		}

		/// <summary>The ground's height at a world point, from the terrain's base.</summary>
		public float SampleHeight(Vector3 worldPosition)
		{
			Vector3 p = worldPosition - transform.position, s = terrainData.size;
			return terrainData.Height(p.x / s.x, p.z / s.z);
		}

		/// <summary>Distance along the ray to where it first goes below the surface, from above.</summary>
		internal float Hit(Ray ray, float maxDistance)
		{
			Vector3 min = transform.position, size = terrainData.size;
			float t0 = 0, t1 = Math.Min(maxDistance, 1e6f);
			float[] lo = { min.x, min.y - 1, min.z }, hi = { min.x + size.x, min.y + size.y + 1, min.z + size.z };
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			for (int a = 0; a < 3; a++)
			{
				if (Math.Abs(d[a]) < 1e-9f)
				{
					if (o[a] < lo[a] || o[a] > hi[a]) return float.PositiveInfinity;
					continue;
				}
				float ta = (lo[a] - o[a]) / d[a], tb = (hi[a] - o[a]) / d[a];
				t0 = Math.Max(t0, Math.Min(ta, tb));
				t1 = Math.Min(t1, Math.Max(ta, tb));
			}
			if (t0 > t1) return float.PositiveInfinity;
			Func<float, float> above = t => { Vector3 p = ray.GetPoint(t); return p.y - min.y - SampleHeight(p); };
			if (above(t0) <= 0) return t0 == 0 ? float.PositiveInfinity : t0;
			float step = Math.Min(size.x, size.z) / 128, prev = t0;
			for (float t = Math.Min(t0 + step, t1); ; t = Math.Min(t + step, t1))
			{
				if (above(t) <= 0)
				{
					for (int i = 0; i < 30; i++)
					{
						float mid = (prev + t) / 2;
						if (above(mid) <= 0) t = mid; else prev = mid;
					}
					return t;
				}
				if (t >= t1) return float.PositiveInfinity;
				prev = t;
			}
		}
	}
}
