// Stand-in for the Unity engine: the frame loop, time, input, screen, GUI, audio and rendering
// parts, with the small host side a real engine would own (stepping frames, setting input,
// reading what was drawn and heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		// Empties the scene and the engine's state, for a new scene.
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToList()) g.DestroyNow();
			Object.doomed.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Random.seed = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Input.held.Clear();
			Input.axes.Clear();
			Input.EndFrame();
			GUI.drawn.Clear();
			AudioSource.heard.Clear();
		}

		public static GameObject Prefab(GameObject original)
		{
			original.prefab = true;
			return original;
		}

		public static void Step(float dt = 1f / 60)
		{
			Time.deltaTime = Time.smoothDeltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			GameObject.Wake();
			foreach (MonoBehaviour b in GameObject.Live<MonoBehaviour>())
				if (!b.started && b.live)
				{
					b.started = true;
					b.Call("Start");
				}
			Each("FixedUpdate");
			Physics.Simulate(dt);
			Each("Update");
			foreach (MonoBehaviour b in GameObject.Live<MonoBehaviour>()) b.RunCoroutines();
			foreach (Animator a in GameObject.Live<Animator>()) a.Advance(dt);
			foreach (NavMeshAgent n in GameObject.Live<NavMeshAgent>()) n.Advance(dt);
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			Object.Flush();
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 60)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in GameObject.Live<MonoBehaviour>())
				if (b.started && b.live) b.Call(message);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		internal static int frameCount;
	}

	public enum KeyCode { C, E, F, Q, R, LeftShift }

	// The host puts what is held in `held` (a KeyCode, a button name or a mouse button number)
	// and each axis value in `axes`, frame by frame.
	public static class Input
	{
		public static HashSet<object> held = new HashSet<object>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<object> last = new HashSet<object>();
		static bool cleared;

		static bool Is(object k) { return !cleared && held.Contains(k); }
		static bool Down(object k) { return Is(k) && !last.Contains(k); }

		public static bool GetKey(KeyCode k) { return Is(k); }
		public static bool GetKeyDown(KeyCode k) { return Down(k); }
		public static bool GetButton(string b) { return Is(b); }
		public static bool GetButtonDown(string b) { return Down(b); }
		public static bool GetMouseButton(int b) { return Is(b); }
		public static bool GetMouseButtonDown(int b) { return Down(b); }
		public static bool GetMouseButtonUp(int b) { return !cleared && !held.Contains(b) && last.Contains(b); }

		public static float GetAxis(string name)
		{
			float v;
			return !cleared && axes.TryGetValue(name, out v) ? v : 0;
		}

		public static float GetAxisRaw(string name) { return GetAxis(name); }

		// Everything reads as released and zero for the rest of this frame.
		public static void ResetInputAxes() { cleared = true; }

		internal static void EndFrame()
		{
			last = new HashSet<object>(held);
			cleared = false;
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool lockCursor, showCursor = true;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// What this frame's OnGUI drew, placed on the screen, for the host to read.
		public static List<(Rect rect, string text, Texture image)> drawn = new List<(Rect, string, Texture)>();

		static void Draw(Rect r, string text, Texture image)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y)), b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height));
			drawn.Add((new Rect(a.x, a.y, b.x - a.x, b.y - a.y), text, image));
		}

		public static void Label(Rect r, string text) { Draw(r, text, null); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Draw(r, null, style.normal.background); }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		[NonSerialized] float end;
		// Every clip played, by which source and how loud, for the host to read.
		public static List<(AudioSource source, AudioClip clip, float volume)> heard = new List<(AudioSource, AudioClip, float)>();

		public bool isPlaying { get { return Time.time < end; } }

		public void Play()
		{
			heard.Add((this, clip, volume));
			end = Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip c) { heard.Add((this, c, volume)); }

		// Plays from a temporary object that is gone after the clip.
		public static void PlayClipAtPoint(AudioClip c, Vector3 position)
		{
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource s = g.AddComponent<AudioSource>();
			s.clip = c;
			s.Play();
			Object.Destroy(g, c.length);
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string property, Color c) { colors[property] = c; }

		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : default(Color);
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		public Material material
		{
			get { return sharedMaterial ?? (sharedMaterial = new Material()); }
			set { sharedMaterial = value; }
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
