// Stand-in for the Unity engine's services (Time, Input, Screen, Application, PlayerPrefs,
// Resources, Debug, Handheld, SystemInfo, GUI) and its plain components (Rigidbody with a
// gravity-and-force step and no collision detection, Renderer, Camera, AudioSource, Animation,
// InteractiveCloth, Texture2D): they keep what the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}
	public enum KeyCode { None, Escape, Home, Menu, N }

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		internal static void EndFrame() { touches.Clear(); keysDown.Clear(); GUI.pressed = null; }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum SystemLanguage { English, Chinese, Japanese, Korean, French, German, Unknown }

	public class AsyncOperation
	{
		public bool isDone;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { World.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			World.pendingLevel = name;
			return World.pendingOperation = new AsyncOperation();
		}
		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }
		public static void Quit() { EngineHost.HasQuit = true; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		public static void UnloadAsset(Object asset) { }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log.Add(Convert.ToString(message)); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogException(Exception ex) { EngineHost.Errors.Add(ex); Log(ex); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum AndroidActivityIndicatorStyle { DontShow, Large, InversedLarge, Small, InversedSmall }
	public static class Handheld
	{
		public static bool activityIndicatorShown;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { activityIndicatorShown = true; }
		public static void StopActivityIndicator() { activityIndicatorShown = false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return EngineHost.DeviceId; } }
		public static string deviceModel { get { return EngineHost.DeviceModel; } }
	}

	public static class GUI
	{
		internal static string pressed;
		/// <summary>
		/// True when the host pressed a button with this exact text in the current frame, whatever
		/// the rectangle; Unity draws the button and answers only a click inside it.
		/// </summary>
		public static bool Button(Rect position, string text) { return pressed == text; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		Vector3 acceleration;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Acceleration) acceleration += force;
			else if (mode == ForceMode.Force) acceleration += force / mass;
			else velocity += mode == ForceMode.Impulse ? force / mass : force;
		}
		/// <summary>
		/// Every mode adds torque times fixedDeltaTime straight to angularVelocity, ignoring mass
		/// and inertia; Unity scales force-mode torque by the inertia tensor and applies Impulse
		/// and VelocityChange without the time step.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += torque * Time.fixedDeltaTime; }

		// constant acceleration over the step, integrated exactly
		internal static void Step(List<Rigidbody> bodies, float dt)
		{
			// Unlike Unity, this step always adds gravity, as there is no useGravity. It also
			// applies no drag, detects no collisions and never turns angularVelocity into
			// rotation.
			foreach (Rigidbody b in bodies)
			{
				if (b.destroyed) continue;
				Vector3 a = b.acceleration + Physics.gravity;
				b.acceleration = Vector3.zero;
				if (b.isKinematic) continue;
				b.transform.position += b.velocity * dt + a * (dt * dt / 2);
				b.velocity += a * dt;
			}
		}
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public int width, height;
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Only keeps the bytes and reports success when there are any; Unity decodes PNG or JPG
		/// data and resizes the texture, while here width and height stay as built and EncodeToPNG
		/// returns the same bytes.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string property, Color color) { colors[property] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public int playCount;
		public void Play() { playCount++; }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
	public class AnimationClip : Object
	{
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}
	public class AnimationState
	{
		public AnimationClip clip = new AnimationClip();
		public float speed = 1;
	}
	public class Animation : Behaviour
	{
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying;
		public AnimationState this[string name]
		{
			// An unknown name creates and keeps a new state here, where Unity's indexer gives
			// null.
			get { if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState(); return s; }
		}
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class InteractiveCloth : Component
	{
		public Vector3 lastForce;
		public void AddForceAtPosition(Vector3 force, Vector3 position, float radius) { lastForce = force; }
	}
}
