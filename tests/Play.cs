/*
 * Drives the game through the start's own scenes as a player does. Each test begins with the
 * engine reset, a fresh PlayerPrefs file and the log captured; the game-server stand-in runs once
 * for every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Headless;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static readonly int Port = GameServer.Start();
	static StringWriter log;

	static Play () {
		Scenes.Register();
	}

	/// <summary>
	/// A new session: nothing stored, nothing loaded; with server false, the hosts can't be reached.
	/// </summary>
	public static void Begin (bool server = true) {
		Player.Reset();
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		string target = "127.0.0.1:" + (server ? Port : 1);
		Environment.SetEnvironmentVariable("UNITY_HOSTS", "scoreboard.example=" + target + ",promo-host.example=" + target);
		GamePlayManager.RunningSecond = false;
		GameStateManager.CountAds = GameStateManager.IdLevel = 0;
		GameStateManager.GetModeGame = ModeGame.Easy;
		// The promotion list is kept for the life of the process, as in the game.
		foreach (FieldInfo f in typeof(PromotionManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
			f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
		}
		log = new StringWriter();
		Console.SetOut(log);
	}

	public static string Log {
		get { return log.ToString(); }
	}

	/// <summary>
	/// The level select, after its fade.
	/// </summary>
	public static void Menu () {
		Player.Start("TitleScreen");
		Player.Wait(1.1f);
	}

	/// <summary>
	/// From the level select: play, give the name when asked, and wait for the puzzle.
	/// </summary>
	public static void Puzzle (string name) {
		Player.Click("btn_play");
		if (TouchScreenKeyboard.visible) {
			Player.Type(name);
		}
		Player.Wait(2.2f);
		Assert.Equal("Puzzle", Application.loadedLevelName);
	}

	public static string Text (string name) {
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// One column of the leaderboard's rows, top first.
	/// </summary>
	public static List<string> Rows (string column) {
		return Player.Show().Split('\n').Where(l => l.StartsWith("row(Clone)/" + column)).Select(l => l.Split('"')[1]).ToList();
	}

	public static Transform Tile (int i) {
		return GameObject.Find("ParentPic").transform.FindChild("image-" + i);
	}

	/// <summary>
	/// The board read from the tiles' places: the tile in each cell, -1 for the gap; cells count
	/// from the bottom-left, a row at a time.
	/// </summary>
	public static int[] Board () {
		int d = GameStateManager.Dimension;
		float w = GameStateManager.WidhtImage / 100;
		int[] board = Enumerable.Repeat(-1, d * d).ToArray();
		for (int i = 0; i < d * d - 1; i++) {
			Vector3 p = Tile(i).localPosition;
			int col = (int)Math.Round(p.x / w + d / 2f), row = (int)Math.Round(p.y / w + d / 2f);
			board[row * d + col] = i;
		}
		return board;
	}

	/// <summary>
	/// Where the gap goes on each swipe, or -1 when no tile can move that way.
	/// </summary>
	public static int Gap (int gap, string swipe, int d) {
		switch (swipe) {
		case "left": return gap % d + 1 < d ? gap + 1 : -1;
		case "right": return gap % d > 0 ? gap - 1 : -1;
		case "up": return gap - d >= 0 ? gap - d : -1;
		default: return gap + d < d * d ? gap + d : -1;
		}
	}

	/// <summary>
	/// The swipes that solve the 3 by 3 board, shortest first found.
	/// </summary>
	public static List<string> Solution () {
		string start = string.Concat(Board().Select(t => t < 0 ? '-' : (char)('0' + t))), goal = "01234567-";
		var from = new Dictionary<string, (string, string)> { { start, (null, null) } };
		var queue = new Queue<string>(new[] { start });
		while (!from.ContainsKey(goal)) {
			string state = queue.Dequeue();
			foreach (string swipe in new[] { "left", "right", "up", "down" }) {
				int gap = state.IndexOf('-'), next = Gap(gap, swipe, 3);
				if (next >= 0) {
					char[] cells = state.ToCharArray();
					cells[gap] = cells[next];
					cells[next] = '-';
					string moved = new string(cells);
					if (from.TryAdd(moved, (state, swipe))) {
						queue.Enqueue(moved);
					}
				}
			}
		}
		var swipes = new List<string>();
		for (string s = goal; from[s].Item1 != null; s = from[s].Item1) {
			swipes.Insert(0, from[s].Item2);
		}
		return swipes;
	}
}
