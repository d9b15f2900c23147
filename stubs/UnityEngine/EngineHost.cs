// Stand-in for the Unity engine's host side: the small API that only the example and the tests use
// to reset the world, run frames, lay out a scene when it loads, register Resources and prefabs,
// and set touches, keys, GUI presses, language, device and screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> SceneLoaded;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string PersistentDataPath = "";
		public static string DataPath = "";
		public static string DeviceId = "device-1";
		public static string DeviceModel = "Stand-in Phone";
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool HasQuit;

		public static void Reset(string persistentDataPath, string dataPath)
		{
			World.Clear();
			PlayerPrefs.values.Clear();
			Resources.assets.Clear();
			Input.EndFrame();
			Time.time = 0; Time.timeScale = 1;
			Screen.width = 640; Screen.height = 960;
			Random.rng = new System.Random(1);
			SceneLoaded = null; Language = SystemLanguage.English; HasQuit = false; Application.loadedLevelName = "";
			DeviceId = "device-1"; DeviceModel = "Stand-in Phone";
			PersistentDataPath = persistentDataPath; DataPath = dataPath;
			OpenedURLs.Clear(); Log.Clear(); Errors.Clear();
			NGUITools.soundVolume = 1;
			Localization.current = null;
			AndroidSide.DDJni.Reset();
		}

		public static void Frame(float deltaTime = 0.02f) { World.Frame(deltaTime); }

		public static void Run(int frames, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) World.Frame(deltaTime); }

		/// <summary>Runs frames until the condition holds; waits a little each frame for HTTP replies.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000, float deltaTime = 0.02f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				World.Frame(deltaTime);
				Thread.Sleep(1);
			}
			return condition();
		}

		/// <summary>Builds an asset object (a prefab): it stays out of the world until instantiated.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			bool was = World.buildingPrefab;
			World.buildingPrefab = true;
			try { var go = new GameObject(name); build(go); return go; }
			finally { World.buildingPrefab = was; }
		}

		public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

		public static void Touch(TouchPhase phase, Vector2 position) { Input.touches.Add(new Touch { phase = phase, position = position }); }
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void PressButton(string text) { GUI.pressed = text; }

		/// <summary>Runs a job on the next frame, as a message from outside the engine arrives.</summary>
		public static void Post(Action action) { World.posted.Add(action); }

		public static IEnumerable<GameObject> Objects { get { return World.All(); } }
	}
}
