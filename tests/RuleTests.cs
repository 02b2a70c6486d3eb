/*
 * The rules, branches and error paths that the jobs rest on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Headless;
using SimpleJSON;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// These tests lean on Play's helpers: Board for reading the tiles, Gap for legal moves and
/// Solution for a solving sequence.
/// </summary>
public class RuleTests {
	[Fact]
	public void Puzzle_moves_nothing_past_an_edge () {
		Play.Begin();
		Play.Menu();
		Play.Puzzle("Ann");
		int gap = Array.IndexOf(Play.Board(), -1);
		// Gap tracks the cell the swipes really move the gap to. "left" and "down" push it to the
		// top-right cell 8, and "right" and "up" push it to the bottom-left cell 0. One more swipe
		// each way there must change neither the board nor the move count.
		foreach (string[] corner in new[] { new[] { "left", "down" }, new[] { "right", "up" } }) {
			foreach (string swipe in corner) {
				for (; Play.Gap(gap, swipe, 3) >= 0; gap = Play.Gap(gap, swipe, 3)) {
					Player.Swipe(swipe);
				}
			}
			Player.Wait(0.6f);
			int[] board = Play.Board();
			string moves = Play.Text("moveText");
			foreach (string swipe in corner) {
				Player.Swipe(swipe);
			}
			Player.Wait(0.6f);
			Assert.Equal(board, Play.Board());
			Assert.Equal(moves, Play.Text("moveText"));
		}
	}

	[Fact]
	public void Best_time_keeps_the_lower_and_the_unlock_only_grows () {
		// A stored best of 1 is lower than any real solve, so it stays. A best of 999 gives way to
		// the new time. In both runs, DataLevel stays 3 after level 0 is won.
		foreach (int prior in new[] { 1, 999 }) {
			Play.Begin();
			PlayerPrefs.SetInt("HighScore-0-Easy", prior);
			PlayerPrefs.SetInt("DataLevel", 3);
			Play.Menu();
			Play.Puzzle("Ann");
			Assert.Equal(" " + prior, Play.Text("recordText"));
			Player.Wait(2f);
			foreach (string swipe in Play.Solution()) {
				Player.Swipe(swipe);
			}
			Player.Wait(0.6f);
			Assert.NotNull(GameObject.Find("winText"));
			Assert.Equal(3, PlayerPrefs.GetInt("DataLevel"));
			if (prior == 1) {
				Assert.Equal(1, PlayerPrefs.GetInt("HighScore-0-Easy"));
			} else {
				Assert.InRange(PlayerPrefs.GetInt("HighScore-0-Easy"), 2, 60);
			}
		}
	}

	[Fact]
	public void A_win_on_easy_reaches_the_easy_lists_best_first_and_not_normal () {
		Play.Begin();
		Play.Menu();
		string me = "win " + Guid.NewGuid().ToString().Substring(0, 8);
		Play.Puzzle(me);
		foreach (string swipe in Play.Solution()) {
			Player.Swipe(swipe);
		}
		// The 3.5 s wait covers the win panel's slide before btn_home is clicked. The easy win
		// appears in the day, week and all-time lists, each sorted ascending, and not in the
		// normal list.
		Player.Wait(3.5f);
		Player.Click("btn_home");
		Player.Wait(1.2f);
		Player.Click("btn_leaderboard");
		Player.Wait(1.2f);
		foreach (string list in new[] { "btn_day", "btn_week", "btn_all" }) {
			Player.Click(list);
			Assert.Contains(Play.Rows("name"), n => n == me);
			float[] scores = Play.Rows("score").Select(float.Parse).ToArray();
			Assert.Equal(scores.OrderBy(s => s), scores);
		}
		Player.Click("btn_normal");
		Player.Wait(1.2f);
		Assert.DoesNotContain(Play.Rows("name"), n => n == me);
	}

	[Fact]
	public void Scores_go_to_the_server_inverted_and_come_back_as_seconds () {
		Play.Begin();
		Player.Start("SplashScreen");
		LeaderBoard board = new GameObject("board", typeof(LeaderBoard)).GetComponent<LeaderBoard>();
		Player.Wait(0.1f);
		string me = "time " + Guid.NewGuid().ToString().Substring(0, 8);
		// Sent as 83, the score is stored as 99170, which equals 100000 minus ten times 83.
		// ProsesData turns 99170 back into 83. A false status leaves the list's entry as it was.
		board.SendDataID(me, 83, 1);
		string stored = new WWW("http://scoreboard.example/score/alltime/51/TRUE").text;
		Assert.Contains("{\"username\":\"" + me + "\",\"score\":\"99170\"", stored);

		board.ProsesData("{\"status\":true,\"data\":[{\"username\":\"a\\\"b\",\"score\":\"99170\"}]}", LeaderBoard.ScoreTime.Daily);
		DataScore score = Assert.Single(board.scoresDaily);
		Assert.Equal("a\"b", score.userName);
		Assert.Equal(83f, score.score);
		board.ProsesData("{\"status\":false}", LeaderBoard.ScoreTime.Daily);
		Assert.Same(score, Assert.Single(board.scoresDaily));
	}

	[Fact]
	public void Random_game_never_repeats_the_last () {
		Play.Begin();
		Play.Menu();
		// Forty draws check that each pick differs from the one before it and stays between 0 and
		// 10.
		for (int i = 0; i < 40; i++) {
			int last = GameStateManager.IdLevel;
			GamePlayManager.LoadGame();
			Assert.NotEqual(last, GameStateManager.IdLevel);
			Assert.InRange(GameStateManager.IdLevel, 0, 10);
		}
	}

	[Fact]
	public void Escape_on_the_title_then_cancel_quits () {
		Play.Begin();
		Play.Menu();
		Player.Key("Escape");
		Player.Key("Escape");
		Player.Cancel();
		Assert.False(Player.Running);
		Assert.Contains("application: quit", Play.Log);
	}

	[Fact]
	public void Swipes_fire_within_thirty_degrees_and_not_while_the_strip_moves () {
		Play.Begin();
		Play.Menu();
		Transform strip = GameObject.Find("picLevelContainer").transform;
		// A 100 by 100 drag lies 45° off both axes and fires nothing. A 30 by 100 drag is about
		// 17° off vertical and fires UP. A -100 by 30 drag moves the strip one panel, to -4.8.
		Player.Drag("title", -2, 1);
		Player.Drag("title", 100, 100);
		Assert.DoesNotContain("Left", Play.Log);
		Assert.DoesNotContain("UP", Play.Log);
		Player.Drag("title", 30, 100);
		Assert.Contains("UP", Play.Log);
		Player.Drag("title", -100, 30);
		Player.Wait(0.5f);
		Assert.Equal(-4.8f, strip.position.x, 3);
		// The second quick swipe comes while the strip is still moving and is dropped, so the
		// strip ends one panel on, at -9.6.
		Player.Swipe("left");
		Player.Swipe("left");
		Player.Wait(0.5f);
		Assert.Equal(-9.6f, strip.position.x, 3);
	}

	[Fact]
	public void Signal_passes_only_a_value_of_the_named_type () {
		Play.Begin();
		Play.Menu();
		ApplicationData.currentLevel = 0;
		// A long is refused with a logged type error, and currentLevel stays 0. An int reaches
		// LoadIntro and sets it to 7. An empty argType calls CallInputName without the value, and
		// an unknown method logs a missing receiver.
		var signal = new Signal(typeof(int)) { target = GameObject.Find("GamePlayManager"), method = "LoadIntro" };
		signal.Invoke(7L);
		Assert.Equal(0, ApplicationData.currentLevel);
		Assert.Contains("Incorrect parameter type, expected [System.Int32], got [System.Int64].", Play.Log);
		signal.Invoke(7);
		Assert.Equal(7, ApplicationData.currentLevel);
		new Signal { target = signal.target, method = "CallInputName", argType = "" }.Invoke(7);
		Assert.Contains("prompt: Input Name", Play.Log);
		new Signal { target = signal.target, method = "Missing" }.Invoke();
		Assert.Contains("ERROR: SendMessage Missing has no receiver!", Play.Log);
	}

	[Fact]
	public void Json_reads_escapes_nested_arrays_and_lazy_nodes () {
		// -1.5e2 reads as -150. A missing key compares equal to null yet can still be indexed.
		// Assigning through it adds "made", so the count goes from 3 to 4.
		JSONNode node = JSONNode.Parse("{ \"s\" : \"tab\\tline\\nslash\\/back\\\\\\u00e9\", \"a\" : [[1, [2]], [], \"x\"], \"n\" : -1.5e2 }");
		Assert.Equal("tab\tline\nslash/back\\\u00e9", node["s"].Value);
		Assert.Equal(2, node["a"][0][1][0].AsInt);
		Assert.Equal(0, node["a"][1].Count);
		Assert.Equal(-150.0, node["n"].AsDouble);
		Assert.Equal("\"a\\\"b\\n\"", new JSONData("a\"b\n").ToString());

		Assert.True(node["missing"] == null);
		Assert.True(node["missing"]["deeper"] == null);
		Assert.Equal(3, node.Count);
		node["made"]["x"] = "1";
		Assert.Equal("1", node["made"]["x"].Value);
		Assert.Equal(4, node.Count);
	}

	[Fact]
	public void Rank_follows_rising_and_falling_score_models () {
		// At level 0, lower scores rank higher: 1000 gives 0, 40 gives 5. At level 5 the order is
		// reversed.
		ApplicationData.currentLevel = 0;
		foreach (var (score, rank) in new[] { (1000f, 0), (45f, 2), (40f, 5) }) {
			ApplicationData.currentScore = score;
			Assert.Equal(rank, ApplicationData.CalculateScore());
		}
		ApplicationData.currentLevel = 5;
		foreach (var (score, rank) in new[] { (10f, 0), (50f, 1), (90f, 5) }) {
			ApplicationData.currentScore = score;
			Assert.Equal(rank, ApplicationData.CalculateScore());
		}
	}

	[Fact]
	public void Billing_broadcast_queue_gives_each_positive_id_once () {
		Play.Begin();
		// "junk" and 0 are skipped, 5 is returned and only "7" is left. Once 7 is pulled, the
		// queue is empty and -1 is returned.
		PlayerPrefs.SetString("mp.unity.prefs", "junk,0,5,7");
		Assert.Equal(5, mp.MpUtils.PullBroadcastMessageId());
		Assert.Equal("7", PlayerPrefs.GetString("mp.unity.prefs"));
		Assert.Equal(7, mp.MpUtils.PullBroadcastMessageId());
		Assert.Equal(-1, mp.MpUtils.PullBroadcastMessageId());
	}

	[Fact]
	public void Frame_animators_wrap_at_both_ends () {
		Play.Begin();
		Player.Start("SplashScreen");
		List<Sprite> frames = Enumerable.Range(0, 4).Select(i => Frame("f" + i)).ToList();
		AnimatorEx animator = new GameObject("animator").AddComponent<AnimatorEx>();
		animator.spriteExArray = new[] { new SpriteOfSprite { frames = frames } };
		animator.playSpeed = 0.01f;
		animator.isPlaying = true;
		int ends = 0;
		animator.endCurrentAnimate = () => ends++;
		var seen = new List<int>();
		// At playSpeed 0.01, each Player.Frame advances one frame. Going past frame 3 wraps to 0
		// and fires endCurrentAnimate once. An out-of-range id falls back to 0, and PrevFrame then
		// gives 3, the last frame.
		for (int i = 0; i < 5; i++) {
			Player.Frame();
			seen.Add(animator.currentFrame);
		}
		Assert.Equal(new[] { 1, 2, 3, 0, 1 }, seen);
		Assert.Equal(1, ends);
		animator.SetAnimateID(7);
		Assert.Equal(0, animator.currentIDAnimate);
		animator.PrevFrame();
		Assert.Equal(3, animator.currentFrame);

		SpriteEx sprite = new GameObject("sprite").AddComponent<SpriteEx>();
		sprite.frames = frames.Take(3).ToList();
		// With three frames, PrevFrame from 0 wraps to 2 and NextFrame from 2 wraps to 0.
		// SetFrame(9) shows f2, the last frame.
		sprite.PrevFrame();
		Assert.Equal(2, sprite.currentFrame);
		sprite.NextFrame();
		Assert.Equal(0, sprite.currentFrame);
		sprite.SetFrame(9);
		Assert.Equal("f2", sprite.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void Text_wraps_at_the_line_length_and_on_slashes () {
		Play.Begin();
		Player.Start("SplashScreen");
		// At 10 characters, "one two three" breaks after "two" because adding " three" makes 13. A
		// slash always breaks the line and is dropped.
		foreach (var (text, max, wrapped) in new[] { ("one two three four five six seven", 10, "one two\nthree\nfour five\nsix seven"), ("Tap/the ghosts", 30, "Tap\nthe ghosts") }) {
			GameObject label = new GameObject("label", typeof(TextMesh));
			label.GetComponent<TextMesh>().text = text;
			label.AddComponent<TextEnter>().maxLineChars = max;
			Player.Frame();
			Assert.Equal(wrapped, label.GetComponent<TextMesh>().text);
		}
	}

	/// <summary>
	/// Gives each test frame its own name over the DummyWhite texture, so the shown sprite can be
	/// checked by name.
	/// </summary>
	internal static Sprite Frame (string name) {
		Texture2D blank = Resources.Load<Texture2D>("DummyWhite");
		Sprite sprite = Sprite.Create(blank, blank.GetRect(), new Vector2(0, 0));
		sprite.name = name;
		return sprite;
	}
}
