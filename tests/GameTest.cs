using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One fresh world a test: the engine stand-in reset, the game's singletons cleared, the scenes
/// installed and a game-server stand-in that the game's server address is mapped to.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly GameServer server = new GameServer();
	readonly string dir = Path.Combine(Path.GetTempPath(), "basketball-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() { Restart(); }

	/// <summary>A new start of the game on the same device: its files stay, the engine's memory goes.</summary>
	protected void Restart()
	{
		foreach (Type t in typeof(BLDataShare).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "instance" || f.FieldType == typeof(int)))
					f.SetValue(null, f.FieldType == typeof(int) ? (object)0 : null);
		BLUtility.levels = null;
		EngineHost.Reset(dir, AppContext.BaseDirectory.TrimEnd('/'));
		Scenes.Install();
		Environment.SetEnvironmentVariable("UNITY_WWW_URL_MAP", "https://api.game-server.example=" + server.Url);
	}

	public void Dispose()
	{
		server.Dispose();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Assert.Empty(EngineHost.Errors);
	}

	protected static void Until(Func<bool> condition, int maxFrames = 3000)
	{
		Assert.True(EngineHost.RunUntil(condition, maxFrames), "the game did not get there");
	}

	protected static void Click(GameObject button) { button.SendMessage("OnClick"); }
	protected static GameObject Find(string path) { return GameObject.Find(path); }
	protected static GameObject Tagged(string tag) { return GameObject.FindGameObjectWithTag(tag); }
	protected static T In<T>(GameObject go, string path) where T : Component { return Scenes.Get<T>(go, path); }

	/// <summary>Runs the Login scene until the Lobby has started and its first replies are in.</summary>
	protected BLLobbyInit LoginToLobby()
	{
		Scenes.Login();
		Until(() => Application.loadedLevelName == "Lobby");
		EngineHost.Run(3);
		return Find("Init").GetComponent<BLLobbyInit>();
	}

	/// <summary>The pop view the game opened last: its title and message.</summary>
	protected static string PopText()
	{
		GameObject pop = EngineHost.Objects.LastOrDefault(g => g.name.StartsWith("popView"));
		return pop == null ? null : In<UISysFontLabel>(pop, "title").Text + ": " + In<UISysFontLabel>(pop, "message").Text;
	}
}
