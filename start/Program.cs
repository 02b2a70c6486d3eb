/*
 * The start: the game-server stand-in on this machine, the scripts' hosts pointed at it, and the
 * headless player from the splash screen, one command a line on standard input.
 */
using System;
using Headless;

public static class Program {
	public static void Main () {
		int port = GameServer.Start();
		if (Environment.GetEnvironmentVariable("UNITY_HOSTS") == null) {
			Environment.SetEnvironmentVariable("UNITY_HOSTS", "scoreboard.example=127.0.0.1:" + port + ",promo-host.example=127.0.0.1:" + port);
		}
		Scenes.Register();
		Player.Run("SplashScreen", Console.In);
	}
}
