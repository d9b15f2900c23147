// The start: runs the game's Login scene against the game-server stand-in until the Lobby shows,
// prints what the player sees, and ends.
using System;
using System.IO;
using System.Linq;
using AndroidSide;
using GameServerStandIn;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		using (var server = new GameServer())
		{
			Environment.SetEnvironmentVariable("UNITY_WWW_URL_MAP", "https://api.game-server.example=" + server.Url);
			EngineHost.Reset(Path.Combine(Path.GetTempPath(), "basketball-" + Guid.NewGuid().ToString("N")), AppContext.BaseDirectory.TrimEnd('/'));
			Scenes.Install();
			Scenes.Login();
			if (!EngineHost.RunUntil(() => Application.loadedLevelName == "Lobby"))
			{
				Console.WriteLine("the game did not reach the Lobby");
				return 1;
			}
			EngineHost.RunUntil(() => GameObject.Find("Init").GetComponent<BLLobbyInit>().timeLabel.Text != "", 100);
			BLLobbyInit lobby = GameObject.Find("Init").GetComponent<BLLobbyInit>();
			Console.WriteLine("Logged in as uid " + BLDataShare.Instance.rcvLogin.game.uid + " (" + server.Users.Count + " player on the server)");
			Console.WriteLine("Nick:        " + lobby.nameLabel.Text);
			Console.WriteLine("Lives:       " + lobby.whistleLabel.Text);
			Console.WriteLine("Next life:   " + lobby.timeLabel.Text);
			Console.WriteLine("Ball:        " + lobby.basketball.spriteName);
			Console.WriteLine("Ad calls:    " + string.Join(" ", DDJni.Calls.Where(c => c.Contains("AD"))));
			Console.WriteLine("Errors:      " + EngineHost.Errors.Count);
			return EngineHost.Errors.Count == 0 ? 0 : 1;
		}
	}
}
