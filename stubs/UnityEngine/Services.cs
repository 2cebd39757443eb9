// Stand-in for the Unity engine's services and built-in components: time, input, screen, prefs, resources, assets, animation, camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Holds engine-wide clocks, mouse input, screen size, player preferences kept as a key=value
	/// text file at Host.PrefsPath, and built-in components whose playback only tracks an end time
	/// against Time.time.
	/// </summary>
	public static class Time
	{
		internal const float FixedStep = 1f / 30f;
		public static float deltaTime = FixedStep;
		public static float time;
		internal static double _time;
		public static float timeScale = 1f;
		internal static int frameCount;
	}

	public static class Input
	{
		internal static bool _held;
		internal static Vector3 _position;
		/// <summary>
		/// Only button 0 can report pressed; other buttons always give false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _held && !Host._mouse_prev; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_held && Host._mouse_prev; }
		public static Vector3 mousePosition { get { return _position; } }
		/// <summary>
		/// Always an empty array, so touch-driven code never sees a touch, unlike Unity.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TouchScreenKeyboardType { Default, NumberPad }

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Debug
	{
		public static void Log(object message) { if (Host.LogEnabled) Console.Error.WriteLine(message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string persistentDataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath)); } }
		public static string loadedLevelName { get { return Host.LoadedScene; } }
		public static void LoadLevel(string name) { Host.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> _data;

		static Dictionary<string, string> Data()
		{
			if (_data != null) return _data;
			_data = new Dictionary<string, string>();
			if (File.Exists(Host.PrefsPath))
				foreach (var line in File.ReadAllLines(Host.PrefsPath))
				{
					int i = line.IndexOf('=');
					if (i > 0) _data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
				}
			return _data;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }
		static string Unescape(string s) { return s.Replace("\\e", "=").Replace("\\n", "\n").Replace("\\\\", "\\"); }
		/// <summary>
		/// Each Set rewrites the whole file at once, while Unity writes on Save or on quit.
		/// </summary>
		static void Set(string key, string value) { Data()[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue) { int v; return Data().TryGetValue(key, out var s) && int.TryParse(s, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return Data().TryGetValue(key, out var s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Data().TryGetValue(key, out var s) ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Data()) sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(Host.PrefsPath, sb.ToString());
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadResource(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Host.LoadResource(path, systemTypeInstance); }
	}

	public class TextAsset : Object
	{
		internal byte[] _bytes = new byte[0];
		public string text { get { var s = Encoding.UTF8.GetString(_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder _sb = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (_sb.Length > 0) _sb.Append('&');
			_sb.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(_sb.ToString()); } }
	}

	// ---- アセット ----
	public class AudioClip : Object { }
	public class AnimationClip : Object { public float length = 1f; }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		internal Texture2D() { }
		public int width { get; private set; }
		public int height { get; private set; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
	public enum TextureFormat { RGB24 = 3 }
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int width, height;
	}
	public class Material : Object
	{
		public void SetColor(string propertyName, Color color) { }
		public void SetTexture(string propertyName, Texture texture) { }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public Color[] colors;
		public void RecalculateBounds() { }
	}

	// ---- 組み込み部品 ----
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
	}
	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;
		public bool isOrthoGraphic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		// 場面には必ずカメラがある
		public static Camera main
		{
			get
			{
				// Unity returns null without an enabled camera tagged MainCamera; this takes the
				// first live camera of any tag and creates one if none exists.
				foreach (var go in Host.AllActiveObjects()) foreach (var c in go._comps) if (c is Camera cam && !c._destroyed) return cam;
				return (Camera)Host.AutoAdd(new GameObject("Main Camera") { _auto = true }, typeof(Camera));
			}
		}
		public void Render() { }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = ScreenToWorldPoint(position) }; }
		/// <summary>
		/// Offsets the point from the screen centre in pixels and adds the camera position, with no
		/// projection as in Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z) + transform.position; }
	}

	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Transform transform; }
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	public struct LayerMask
	{
		static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			int i = _names.IndexOf(layerName);
			// Unknown names are appended as new layers, whereas Unity returns -1.
			if (i < 0) { i = _names.Count; _names.Add(layerName); }
			return i;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < _names.Count ? _names[layer] : ""; }
	}

	// 再生は時間だけ進む (既定 1 秒)
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		string _playing; float _until = -1f;

		public bool isPlaying { get { return Time.time < _until; } }
		public bool IsPlaying(string name) { return isPlaying && _playing == name; }
		public AnimationClip GetClip(string name)
		{
			AnimationClip c;
			if (name == null) return null;
			// Unknown names get a new clip made on the spot; Unity's GetClip returns null.
			if (!_clips.TryGetValue(name, out c)) _clips[name] = c = new AnimationClip { _name = name };
			return c;
		}
		public void AddClip(AnimationClip clip, string newName) { _clips[newName] = clip; }
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string animation)
		{
			var c = string.IsNullOrEmpty(animation) ? clip : GetClip(animation);
			_playing = animation;
			_until = Time.time + (c != null ? c.length : 1f);
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { _until = -1f; }
		public void Stop(string name) { if (_playing == name) Stop(); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float time;
		bool _playing; float _until;
		public bool isPlaying { get { return _playing && (loop || Time.time < _until); } }
		/// <summary>
		/// Plays for one second whatever the clip length, whereas Unity plays for the clip's
		/// length.
		/// </summary>
		public void Play() { _playing = true; _until = Time.time + 1f; }
		public void Pause() { _playing = false; }
		public void Stop() { _playing = false; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public float startDelay;
		public float startLifetime = 1f;
		float _until = -1f;
		public bool isPlaying { get { return Time.time < _until; } }
		public bool IsAlive() { return isPlaying; }
		public void Play() { _until = Time.time + startDelay + duration; }
		public void Stop() { _until = -1f; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission, minEnergy, maxEnergy, minSize, maxSize;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation;
		public float damping;
	}
}
