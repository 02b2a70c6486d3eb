/*
 * One test a job, each run from the start's scenes through the player's input, as a player runs
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Headless;
using mp;
using SimpleJSON;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// Every test opens with Play.Begin, which resets the engine, points PlayerPrefs at a fresh file
/// and captures the console, so no stored progress or log carries over between tests. Asserts on
/// Play.Log look for lines that stubbed services write to the console.
/// </summary>
public class JobTests {
	[Fact]
	public void Splash_fades_out_then_into_the_title () {
		Play.Begin();
		Player.Start("SplashScreen");
		// Player.Start loads the scene directly, with none of Menu's fade wait. At 1.1 s the
		// transition cover is still off. By 5.6 s (1.1 + 4.5) it is on, but the splash is still
		// loaded. Only at 6.1 s has the title replaced it.
		Player.Wait(1.1f);
		SpriteRenderer cover = GameObject.Find("TransitionManager").GetComponent<SpriteRenderer>();
		Assert.False(cover.enabled);
		Player.Wait(4.5f);
		Assert.True(cover.enabled);
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		Player.Wait(0.5f);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void Level_select_names_finished_levels_and_keeps_locked_ones_shut () {
		Play.Begin();
		// These prefs are written before Menu loads the title scene. The level select then reads
		// them as it builds its five panels: panel 0 shows its name, panel 1 hides its name but
		// has an empty lock text, and panel 2 reads LOCKED.
		PlayerPrefs.SetInt("DataLevel", 1);
		PlayerPrefs.SetInt("UnlockLevel-0", 1);
		Play.Menu();
		Assert.Equal("Picture Puzzle", Play.Text("title"));
		Transform strip = GameObject.Find("picLevelContainer").transform;
		Assert.Equal(5, strip.childCount);
		Assert.Equal("Sunny Beach", strip.GetChild(0).FindChild("PanelName").GetComponent<TextMesh>().text);
		Assert.Equal("?????", strip.GetChild(1).FindChild("PanelName").GetComponent<TextMesh>().text);
		Assert.Equal("", strip.GetChild(1).FindChild("lock").GetComponent<TextMesh>().text);
		Assert.Equal("LOCKED", strip.GetChild(2).FindChild("lock").GetComponent<TextMesh>().text);
		Assert.Null(GameObject.Find("btn_left"));

		// The strip starts at x 0 on the first panel, and a right swipe there leaves it in place.
		// One left swipe and one btn_right click move it two panels, to -9.6, so each panel step
		// is 4.8 units.
		Player.Swipe("right");
		Player.Wait(0.5f);
		Assert.Equal(0, strip.position.x, 3);
		Player.Swipe("left");
		Player.Wait(0.5f);
		Player.Click("btn_right");
		Player.Wait(0.5f);
		Assert.Equal(-9.6f, strip.position.x, 3);
		// Play on the locked third panel neither asks for a name nor leaves the title after 1.5 s.
		Player.Click("btn_play");
		Assert.False(TouchScreenKeyboard.visible);
		Player.Wait(1.5f);
		Assert.Equal("TitleScreen", Application.loadedLevelName);

		// Three left swipes from -9.6 would reach -24, but the strip stops at -19.2 (4 × 4.8), the
		// fifth and last panel. The extra swipe does nothing, and the right arrow is gone there.
		for (int i = 0; i < 3; i++) {
			Player.Swipe("left");
			Player.Wait(0.5f);
		}
		Assert.Equal(-19.2f, strip.position.x, 3);
		Assert.Null(GameObject.Find("btn_right"));
		Assert.NotNull(GameObject.Find("btn_left"));
	}

	[Fact]
	public void Difficulty_buttons_and_option_carry_into_the_puzzle () {
		Play.Begin();
		Play.Menu();
		// The chosen difficulty button shows frame 1 and the other shows frame 0. After btn_option
		// the label reads Hard, and the puzzle opens at dimension 5. Tiles 0 to 23 exist and tile
		// 24 does not, because a 5 by 5 board has 25 cells and one of them is the gap.
		Player.Click("normalButton");
		Assert.Equal(1, GameObject.Find("normalButton").GetComponent<SpriteEx>().currentFrame);
		Assert.Equal(0, GameObject.Find("easyButton").GetComponent<SpriteEx>().currentFrame);
		Player.Click("btn_option");
		Assert.Equal("Hard", Play.Text("label"));
		Play.Puzzle("Ann");
		Assert.Equal(5, GameStateManager.Dimension);
		Assert.NotNull(Play.Tile(23));
		Assert.Null(Play.Tile(24));
	}

	[Fact]
	public void First_play_asks_for_the_name_then_plays () {
		Play.Begin();
		Play.Menu();
		// With no name stored, play opens the keyboard instead of leaving the title. The typed
		// name is stored under "namethunder", and the puzzle loads within 2 s.
		Player.Click("btn_play");
		Assert.True(TouchScreenKeyboard.visible);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Player.Type("Bob");
		Player.Wait(2f);
		Assert.Equal("Bob", EncryptedPlayerPrefs.GetString("namethunder"));
		Assert.Equal("Puzzle", Application.loadedLevelName);
	}

	[Fact]
	public void Swipes_slide_a_tile_into_the_gap_and_count_moves () {
		Play.Begin();
		Play.Menu();
		Play.Puzzle("Ann");
		// The easy board is 3 by 3: eight tiles and one gap, read by Board from the tiles' places
		// and not in solved order at the start.
		int[] board = Play.Board();
		Assert.Equal(8, board.Count(t => t >= 0));
		Assert.NotEqual(new[] { 0, 1, 2, 3, 4, 5, 6, 7, -1 }, board);
		Assert.Equal("0", Play.Text("moveText"));
		int moves = 0;
		// The loop runs while the gap is not in the right column, so a tile always stands at gap +
		// 1. A left swipe slides that tile one unit left into the gap. For example, a gap at cell
		// 3 takes two swipes, to 4 and then 5. Since 5 % 3 is 2, the loop stops with moves at 2.
		while (Array.IndexOf(board, -1) % 3 < 2) {
			int gap = Array.IndexOf(board, -1);
			Transform tile = Play.Tile(board[gap + 1]);
			float x = tile.position.x;
			Player.Swipe("left");
			Player.Wait(0.5f);
			Assert.Equal(x - 1f, tile.position.x, 4);
			board = Play.Board();
			moves++;
		}
		// The gap is now in the right column, so a left swipe has no tile to move. The board stays
		// the same and the move count does not grow. The record shows " 0" because no best time is
		// stored.
		Player.Swipe("left");
		Player.Wait(0.5f);
		Assert.Equal(board, Play.Board());
		Assert.Equal("" + moves, Play.Text("moveText"));
		Assert.Equal(" 0", Play.Text("recordText"));
	}

	[Fact]
	public void Puzzle_tools_preview_shuffle_restart_and_back () {
		Play.Begin();
		Play.Menu();
		Play.Puzzle("Ann");
		// btn_view toggles the preview object on and off.
		Player.Click("btn_view");
		Assert.NotNull(GameObject.Find("preview"));
		Player.Click("btn_view");
		Assert.Null(GameObject.Find("preview"));

		int[] board = Play.Board();
		// A shuffle can land on the arrangement it started from, so the test clicks btn_shuffle up
		// to three times and stops as soon as the board differs. The shuffle also sets the move
		// count back to 0.
		for (int i = 0; i < 3 && board.SequenceEqual(Play.Board()); i++) {
			Player.Click("btn_shuffle");
			Player.Wait(0.5f);
		}
		Assert.NotEqual(board, Play.Board());
		Assert.Equal("0", Play.Text("moveText"));

		// Play.Gap gives -1 for a left swipe only when the gap is in the right column, and then a
		// right swipe surely has a tile to move. Either way, exactly one move is made.
		Player.Swipe(Play.Gap(Array.IndexOf(Play.Board(), -1), "left", 3) >= 0 ? "left" : "right");
		Player.Wait(0.1f);
		Assert.Equal("1", Play.Text("moveText"));
		Player.Click("btn_restart");
		Player.Wait(1.2f);
		Assert.Equal("Puzzle", Application.loadedLevelName);
		Assert.Equal("0", Play.Text("moveText"));

		// btn_back asks first. Cancel keeps the puzzle loaded, and Ok goes to the level select.
		Player.Click("btn_back");
		Player.Cancel();
		Player.Wait(1.2f);
		Assert.Equal("Puzzle", Application.loadedLevelName);
		Player.Click("btn_back");
		Player.Ok();
		Player.Wait(1.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Solving_the_board_wins_stores_progress_and_opens_the_win_panel () {
		Play.Begin();
		Play.Menu();
		Play.Puzzle("Winner");
		Player.Wait(2f);
		// Play.Solution searches breadth first from the board that Board reads off the tiles.
		// Playing all swipes but the last shows that no win is declared before the solving move.
		var swipes = Play.Solution();
		foreach (string swipe in swipes.Take(swipes.Count - 1)) {
			Player.Swipe(swipe);
		}
		Player.Wait(0.6f);
		Assert.Null(GameObject.Find("winText"));
		Player.Swipe(swipes.Last());
		Player.Wait(0.6f);
		// The solving swipe shows the first level's name. It logs the star particles, stores the
		// level as finished and unlocked, and saves a best time under the Easy key of level 0.
		// After 3 s more, the win panel has slid to y 0.2 over the black panel.
		Assert.Equal("Sunny Beach", Play.Text("winText"));
		Assert.Contains("particles: starParticle play", Play.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("DataLevel"));
		Assert.True(PlayerPrefs.HasKey("UnlockLevel-0"));
		int best = PlayerPrefs.GetInt("HighScore-0-Easy");
		Assert.InRange(best, 3, 60);
		Player.Wait(3f);
		Assert.Equal(0.2f, GameObject.Find("panelWin").transform.position.y, 3);
		Assert.NotNull(GameObject.Find("blackPanel"));

		// The shared text carries swipes.Count as the score, so the score is the number of moves
		// made. btn_next loads level 1, whose record is empty.
		Player.Click("btn_share");
		Assert.Contains("I got score " + swipes.Count + " can you beat me?! http://www.gamestudio.example/picturepuzzle", Play.Log);
		Player.Click("btn_next");
		Player.Wait(1.2f);
		Assert.Equal("Puzzle", Application.loadedLevelName);
		Assert.Equal(1, GameStateManager.IdLevel);
		Assert.Equal(" 0", Play.Text("recordText"));
	}

	[Fact]
	public void Leaderboard_lists_the_top_ten_and_marks_the_player_below () {
		Play.Begin();
		Player.Start("SplashScreen");
		LeaderBoard sender = new GameObject("sender", typeof(LeaderBoard)).GetComponent<LeaderBoard>();
		Player.Wait(0.1f);
		for (int i = 0; i < 11; i++) {
			sender.SendDataID("fast " + i, 1 + i, 0);
		}
		string me = "slow " + Guid.NewGuid().ToString().Substring(0, 8);
		sender.SendDataID(me, 5000, 0);
		EncryptedPlayerPrefs.SetString("namethunder", me);
		Player.Start("Leaderboard");
		Player.Wait(1.2f);
		Assert.Equal("DAILY", Play.Text("text_subtitle"));
		// The daily list holds eleven rows: the top ten with the lowest score first, then the
		// player's own row. That row's count column reads ">#" followed by a rank above 10.
		List<string> names = Play.Rows("name");
		Assert.Equal(11, names.Count);
		Assert.Contains("fast 0", names.Take(10));
		Assert.Equal(me, names[10]);
		float[] scores = Play.Rows("score").Take(10).Select(float.Parse).ToArray();
		Assert.Equal(scores.OrderBy(t => t), scores);
		string mark = Play.Rows("count")[10];
		Assert.StartsWith(">#", mark);
		Assert.True(int.Parse(mark.Substring(2)) > 10);

		// btn_all changes only the subtitle. btn_hard then finds no scores and shows "No Result",
		// and the subtitle stays ALL TIME.
		Player.Click("btn_all");
		Assert.Equal("ALL TIME", Play.Text("text_subtitle"));
		Player.Click("btn_hard");
		Player.Wait(1.2f);
		Assert.Equal("No Result", Play.Text("header"));
		Assert.Equal("ALL TIME", Play.Text("text_subtitle"));
		Player.Click("btn_back");
		Player.Wait(1.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Unlock_asks_to_rate_and_rating_unlocks_two_levels () {
		Play.Begin();
		Play.Menu();
		// A cancelled unlock stores nothing. After Ok, DataLevel is 2, the store's review page is
		// logged, and the third panel's lock text is empty. A second click raises DataLevel from 2
		// to 4 before the prompt is answered, and Cancel does not take it back.
		Player.Click("btn_unlock");
		Player.Cancel();
		Assert.False(PlayerPrefs.HasKey("DataLevel"));
		Player.Click("btn_unlock");
		Player.Ok();
		Player.Wait(0.5f);
		Assert.Equal(2, PlayerPrefs.GetInt("DataLevel"));
		Assert.Contains("store: review page https://play.google.com/store/apps/details?id=com.gamestudio.picturepuzzle", Play.Log);
		Assert.Equal("", GameObject.Find("picLevelContainer").transform.GetChild(2).FindChild("lock").GetComponent<TextMesh>().text);
		Player.Click("btn_unlock");
		Assert.Equal(4, PlayerPrefs.GetInt("DataLevel"));
		Player.Cancel();
		Assert.Equal(4, PlayerPrefs.GetInt("DataLevel"));
	}

	[Fact]
	public void Escape_rates_then_toggles_the_prompt_and_goes_back_elsewhere () {
		Play.Begin();
		Play.Menu();
		// Escape on the title first asks for a rating. Ok stores 1 under "okelah". The next two
		// Escape presses move PromptPanel to y 0 and then back down to y -8.
		Player.Key("Escape");
		Player.Ok();
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("okelah"));
		Assert.Contains("store: review page", Play.Log);
		Transform prompt = GameObject.Find("PromptPanel").transform;
		Player.Key("Escape", 1);
		Player.Wait(0.6f);
		Assert.Equal(0, prompt.position.y, 3);
		Player.Key("Escape");
		Player.Wait(0.6f);
		Assert.Equal(-8, prompt.position.y, 3);

		Player.Click("btn_leaderboard");
		Player.Wait(1.2f);
		// Escape on the leaderboard is back on the level select with no wait. From the games board
		// it takes the 1.2 s transition.
		Player.Key("Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
		Player.Click("btn_more");
		Player.Wait(1.2f);
		Assert.Equal("GamesBoard", Application.loadedLevelName);
		Player.Key("Escape");
		Player.Wait(1.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Promotion_prompt_and_games_board_show_the_servers_games () {
		// With server false, the hosts point at port 1 and cannot be reached, yet the prompt still
		// shows one of two texts.
		Play.Begin(false);
		Play.Menu();
		Assert.Contains(Prompt(), new[] { "Game Studio Games", "More Games" });

		// With the server up, four prompts 15 s apart each show a title from the server's list or
		// "More Games".
		Play.Begin();
		Play.Menu();
		string[] listed = { "Block Drop", "Word Hunt", "More Games" };
		for (int i = 0; i < 4; i++) {
			Assert.Contains(Prompt(), listed);
			Player.Wait(15);
		}
		Player.Click("btn_try");
		Player.Wait(1.2f);
		// Either outcome of btn_try is accepted: the games board loads, or the log shows a link
		// opened.
		Assert.True(Application.loadedLevelName == "GamesBoard" || Play.Log.Contains("application: open http://www.gamestudio.example/"));
		Play.Menu();
		Player.Click("btn_exit");
		Assert.False(Player.Running);

		Play.Begin();
		Player.Start("GamesBoard");
		Player.Wait(0.1f);
		// The title lines are taken from Player.Show's dump, as the text between the first pair of
		// quotes. The board lists two games, although the Xml test shows games.xml holding three.
		var titles = Player.Show().Split('\n').Where(l => l.Contains("/title ")).Select(l => l.Split('"')[1]);
		Assert.Equal(new[] { "Block Drop", "Word Hunt" }, titles);
		Player.Click("download_button");
		Assert.Contains("application: open http://www.gamestudio.example/blockdrop", Play.Log);

		// The copy in "broken" points promotion_info at itself and names two icons "missing".
		// After pathAds is set to that copy, the board still lists both titles.
		string cross = Path.Combine(AppContext.BaseDirectory, "Promotion", "cross"), broken = Directory.CreateDirectory(Path.Combine(cross, "..", "broken")).FullName;
		File.WriteAllText(Path.Combine(broken, "promotion_info.xml"), File.ReadAllText(Path.Combine(cross, "promotion_info.xml")).Replace("/cross", "/broken"));
		File.WriteAllText(Path.Combine(broken, "games.xml"), File.ReadAllText(Path.Combine(cross, "games.xml")).Replace("icon_a", "missing").Replace("icon_c", "missing"));
		Play.Begin();
		Player.Start("GamesBoard");
		GameObject.Find("PromotionManager").GetComponent<PromotionManager>().Set("pathAds", "http://promo-host.example/broken/promotion_info.xml");
		Player.Wait(0.1f);
		titles = Player.Show().Split('\n').Where(l => l.Contains("/title ")).Select(l => l.Split('"')[1]);
		Assert.Equal(new[] { "Block Drop", "Word Hunt" }, titles);
	}

	/// <summary>
	/// Reads the text of the PromptPanel child that shows the current promotion.
	/// </summary>
	static string Prompt () {
		return GameObject.Find("PromptPanel").transform.FindChild("text").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void Banner_shows_on_counted_screens_and_every_second_caches_an_interstitial () {
		Play.Begin();
		Play.Menu();
		// The banner shows at the bottom on the level select, and no interstitial is cached yet.
		// Opening the leaderboard hides the banner there and moves it to the top. Returning with
		// Escape caches an interstitial.
		Assert.Contains("ad: banner visible at BottomCenter", Play.Log);
		Assert.DoesNotContain("interstitial cached", Play.Log);
		Player.Click("btn_leaderboard");
		Player.Wait(1.2f);
		Assert.Contains("ad: banner hidden at BottomCenter\nad: banner moved to TopCenter", Play.Log.Replace("\r", ""));
		Player.Key("Escape");
		Player.Wait(0.1f);
		Assert.Contains("ad: interstitial cached", Play.Log);
	}

	[Fact]
	public void Music_and_effects_play_for_screens_buttons_and_games () {
		Play.Begin();
		PlayerPrefs.SetInt("DataLevel", 9);
		Play.Menu();
		Assert.Contains("audio: SoundManager plays menu_music", Play.Log);
		// Pressing btn_rate plays a click and shrinks it to 0.9, and releasing it brings it back
		// to 1. The messages are sent straight to the button's handlers, with no pointer involved.
		GameObject rate = GameObject.Find("btn_rate");
		rate.SendMessage("OnMouseDown", SendMessageOptions.RequireReceiver);
		Player.Wait(0.3f);
		Assert.Equal(0.9f, rate.transform.localScale.x, 3);
		Assert.Contains("audio: btn_rate plays click", Play.Log);
		rate.SendMessage("OnMouseUp", SendMessageOptions.RequireReceiver);
		Player.Wait(0.3f);
		Assert.Equal(1f, rate.transform.localScale.x, 3);

		// Each new GamePlayManager with a status set plays that status's effect at volume 2 within
		// 0.1 s.
		foreach (var status in new[] { GamePlayManager.GameStatus.Transition, GamePlayManager.GameStatus.GradeUp, GamePlayManager.GameStatus.GameOver }) {
			new GameObject("manager").AddComponent<GamePlayManager>().gameStatus = status;
			Player.Wait(0.1f);
		}
		Assert.Contains("audio: effect transition at volume 2", Play.Log);
		Assert.Contains("audio: effect grade_up at volume 2", Play.Log);
		Assert.Contains("audio: effect game_over at volume 2", Play.Log);

		// SFXScript plays its clips in the order they are asked for. LoadGame(2) starts
		// game_music_3.
		SFXScript sfx = new GameObject("sfx").AddComponent<SFXScript>().Set("readyFX", new AudioClip { name = "ready" }).Set("goFX", new AudioClip { name = "go" });
		sfx.gameObject.SendMessage("PlayReady", SendMessageOptions.RequireReceiver);
		sfx.gameObject.SendMessage("PlayGo", SendMessageOptions.RequireReceiver);
		Assert.Contains("audio: sfx plays ready\naudio: sfx plays go", Play.Log.Replace("\r", ""));
		GamePlayManager.LoadGame(2);
		Assert.Contains("audio: SoundManager plays game_music_3", Play.Log);
	}

	[Fact]
	public void Analytics_logs_the_screen_and_each_event_category () {
		Play.Begin();
		Play.Menu();
		// Each category has a fixed event name: GameOver for scores, Shop for purchases, DataGame
		// for LogEvent. Each line shows the value twice.
		Assert.Contains("analytics: UA-AND-1 screen TitleScreen", Play.Log);
		AnalyticsManager.LogScore("GhostHit", 12);
		AnalyticsManager.LogShop("Diamonds", 3);
		Assert.Contains("analytics: UA-AND-1 event GameOver / GhostHit / 12 / 12", Play.Log);
		Assert.Contains("analytics: UA-AND-1 event Shop / Diamonds / 3 / 3", Play.Log);
		Player.Start("SplashScreen");
		AnalyticsManager.LogEvent("Level", 2);
		Assert.Contains("event DataGame / Level / 2 / 2", Play.Log);
	}

	[Fact]
	public void Buying_diamonds_gets_the_unpaid_answer_through_the_broadcast () {
		Play.Begin();
		Play.Menu();
		// With nothing paid, BuyDiamond answers through responsePayment with a Failed status and 0
		// credits. QueryPaymentResponse answers with the message id it was asked about.
		FortumoPayment payment = new GameObject("Shop").AddComponent<FortumoPayment>();
		PaymentResponse response = null;
		int credits = -1;
		payment.responsePayment = (r, v) => { response = r; credits = v; };
		Player.Wait(0.1f);
		payment.BuyDiamond();
		Player.Wait(0.5f);
		Assert.Equal(MessageStatus.Failed, response.billingStatus);
		Assert.Equal(0, credits);
		PaymentResponse first = null, second = null;
		MpUtils.QueryPaymentResponse(1, r => first = r);
		MpUtils.QueryPaymentResponse(2, r => second = r);
		Player.Wait(0.1f);
		Assert.Equal(1, first.messageId);
		Assert.Equal(2, second.messageId);
	}

	[Fact]
	public void Name_prompt_stores_the_name_and_loads_a_new_game () {
		Play.Begin();
		Play.Menu();
		// Typing a name in the prompt stores it and picks a level other than 4, then loads
		// IntroGame. LoadGame(2) later loads VampireJump.
		GameStateManager.IdLevel = 4;
		GamePlayManager.instance.CallInputName();
		Player.Type("Zed");
		Assert.Equal("Zed", EncryptedPlayerPrefs.GetString("namethunder"));
		Assert.NotEqual(4, GameStateManager.IdLevel);
		Player.Wait(1.2f);
		Assert.Contains("Level 'IntroGame'", Play.Log);
		GamePlayManager.LoadGame(2);
		Player.Wait(1.2f);
		Assert.Contains("Level 'VampireJump'", Play.Log);
		Assert.Contains("audio: SoundManager plays game_music_1", Play.Log);
	}

	[Fact]
	public void Score_model_ranks_and_stores_the_best () {
		Play.Begin();
		Player.Start("SplashScreen");
		// One game, three timer speeds and three difficulty levels are enough for the lookups
		// below. Level i's data list is { i }, so GetDifficultyData(0, 2)[0] is 2.
		new GameObject("ApplicationData").AddComponent<ApplicationData>()
			.Set("gamedatas", new[] { new GameData { gameName = "Ghost Hit", contentTutorial = "Tap the ghosts" } })
			.Set("timerSpeedLevel", new[] { 3f, 2f, 1f })
			.Set("difficultyDatas", new[] { new DifficultyData { levels = Enumerable.Range(0, 3).Select(i => new DataLevel { data = new System.Collections.Generic.List<float> { i } }).ToList() } });
		ApplicationData.currentLevel = 5;
		ApplicationData.currentScore = 65;
		// At level 5 a score of 65 ranks 2. A later rank of 1 does not replace 2, and a later
		// score of 40 does not replace 65. GetTimerTime(7) returns 1, the last of the three
		// speeds.
		int rank = ApplicationData.CalculateScore();
		Assert.Equal(2, rank);
		ApplicationData.SetScoreRank(5, rank);
		ApplicationData.SetScoreRank(5, 1);
		ApplicationData.SetScore(5, 65);
		ApplicationData.SetScore(5, 40);
		Assert.Equal(2, PlayerPrefs.GetInt("ScoreRank5"));
		Assert.Equal(65, PlayerPrefs.GetFloat("ScoreBest5"));
		Assert.Equal(1, ApplicationData.GetRankCount(2));
		Assert.Equal(3, ApplicationData.GetTimerLevel(40));
		Assert.Equal(1f, ApplicationData.GetTimerTime(7));
		Assert.Equal(4, ApplicationData.GetRankLevel(30));
		Assert.Equal("Ghost Hit", ApplicationData.GetDataJudul(0));
		Assert.Equal("Tap the ghosts", ApplicationData.GetDataTutor(0));
		Assert.Equal(2f, ApplicationData.GetDifficultyData(0, 2)[0]);
	}

	[Fact]
	public void Json_tree_parses_reads_builds_prints_and_writes_binary () {
		JSONNode node = JSON.Parse("{\"name\":\"a\\\"b\\u0041\",\"list\":[1,[2.5,true],{\"k\":null}]}");
		Assert.Equal("a\"bA", node["name"].Value);
		Assert.Equal(2.5f, node["list"][1][0].AsFloat);
		Assert.True(node["list"][1][1].AsBool);
		Assert.Equal(3, node["list"].AsArray.Count);

		JSONNode built = new JSONClass();
		// AsInt stores the number as text, so ToString prints "99" in quotes. Add on the missing
		// "tags" key creates an array holding "x".
		built["score"].AsInt = 99;
		built["tags"].Add(null, "x");
		Assert.Equal("{\"score\":\"99\", \"tags\":[ \"x\" ]}", built.ToString());
		Assert.Equal(99, JSON.Parse(built.ToString())["score"].AsInt);

		var stream = new MemoryStream();
		built.Serialize(new BinaryWriter(stream));
		byte[] bytes = stream.ToArray();
		// The binary form starts with the Class tag and an Int32 count of 2. BinaryWriter writes
		// "score" with a one-byte length, so its value tag sits at 1 + 4 + 1 + 5 = 11.
		Assert.Equal((byte)JSONBinaryTag.Class, bytes[0]);
		Assert.Equal(2, BitConverter.ToInt32(bytes, 1));
		Assert.Equal((byte)JSONBinaryTag.IntValue, bytes[1 + 4 + 1 + "score".Length]);
	}

	[Fact]
	public void Xml_data_loads_from_file_resource_and_text_and_saves () {
		string folder = AppContext.BaseDirectory;
		// The manifest loads the same way from a file path and from a resource. Promotion info
		// loads the same from a path and from text.
		Assert.Equal("Picture Puzzle", ManifestContainer.Load(Path.Combine(folder, "Resources", "Manifest.xml")).manifestData.gameName);
		Assert.Equal("com.gamestudio.picturepuzzle", ManifestContainer.LoadFromResource("Manifest").manifestData.bundleId);
		PromotionInfo info = PromotionInfo.Load(Path.Combine(folder, "Promotion", "cross", "promotion_info.xml"));
		Assert.Equal("http://promo-host.example/cross/games.xml", info.pathfile(0));
		Assert.Equal(info.files, PromotionInfo.LoadFromText(File.ReadAllText(Path.Combine(folder, "Promotion", "cross", "promotion_info.xml"))).files);

		CrossPromotion list = CrossPromotion.Load(Path.Combine(folder, "Promotion", "cross", "games.xml"));
		Assert.Equal(new[] { "Block Drop", "Word Hunt", "Picture Puzzle" }, list.PromotionDataArray.Select(p => p.name));
		string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		// The list is saved with one icon texture and read back from text. Title, value and link
		// survive the round trip.
		list.PromotionImagesIcon = new Texture[] { Resources.Load<Texture2D>("DummyWhite") };
		list.Save(saved);
		CrossPromotion again = CrossPromotion.LoadFromText(File.ReadAllText(saved));
		Assert.Equal("More Games", again.title);
		Assert.Equal(5, again.PromotionDataArray[1].value);
		Assert.Equal("http://www.gamestudio.example/wordhunt", again.PromotionDataArray[1].linkAndroid);
	}

	[Fact]
	public void Scene_components_animate_copy_outline_drag_and_size () {
		Play.Begin();
		Player.Start("SplashScreen");
		GameObject moving = new GameObject("moving");
		AnimateManager animate = moving.AddComponent<AnimateManager>();
		int done = 0;
		animate.onComplete = () => done++;
		// The first control moves the object to (2,1,0). The second adds (1,1,0) to the default
		// scale of (1,1,1) over 0.5 s, giving (2,2,1), and onComplete fires once. "deep" adds 1 to
		// x and keeps z at -1. "coming" runs reversed from x 3 toward 0: above 2.5 at 0.1 s and at
		// 0 by 1.1 s.
		animate.animasiControls = new[] {
			new AnimasiControl { tipe = AnimateTipe.move, animateValue = new Vector3(2, 1, 0) },
			new AnimasiControl { tipe = AnimateTipe.scale, animateValue = new Vector3(1, 1, 0), isValueAsAddition = true, duration = 0.5f }
		};
		GameObject deep = new GameObject("deep");
		deep.transform.position = new Vector3(0, 0, -1);
		deep.AddComponent<AnimateManager>().animasiControls = new[] { new AnimasiControl { tipe = AnimateTipe.move, animateValue = new Vector3(1, 0, 0), isValueAsAddition = true } };
		GameObject coming = new GameObject("coming");
		coming.AddComponent<AnimateManager>().animasiControls = new[] { new AnimasiControl { tipe = AnimateTipe.move, animateValue = new Vector3(3, 0, 0), isReverse = true } };
		Player.Wait(0.1f);
		Assert.True(coming.transform.position.x > 2.5f);
		Player.Wait(1f);
		Assert.Equal(new Vector3(2, 1, 0), moving.transform.position);
		Assert.Equal(new Vector3(2, 2, 1), moving.transform.localScale);
		Assert.Equal(new Vector3(1, 0, -1), deep.transform.position);
		Assert.Equal(1, done);
		Assert.Equal(0, coming.transform.position.x, 4);

		// TextOutline adds an "outline" object carrying the text and its color. TextCopy copies
		// the source's text into its child.
		GameObject score = new GameObject("score", typeof(TextMesh));
		score.GetComponent<TextMesh>().text = "Score";
		score.AddComponent<TextOutline>().color = new Color(1, 0, 0);
		new GameObject("copy", typeof(TextMesh)).transform.parent = new GameObject("source", typeof(TextMesh), typeof(TextCopy)).transform;
		GameObject.Find("source").GetComponent<TextMesh>().text = "Hi";
		GameObject dummy = new GameObject("dummy");
		// A FakeDummy size of 20 by 10 gives a scale of 2 by 1 and a DummyWhite sprite.
		dummy.AddComponent<FakeDummy>().Size = new Vector2(20, 10);
		GameObject rock = new GameObject("rock");
		rock.AddComponent<TouchController>().SetDefaultPos();
		Player.Wait(0.1f);
		Assert.Equal("Score", Play.Text("outline"));
		Assert.Equal(new Color(1, 0, 0), GameObject.Find("outline").GetComponent<TextMesh>().color);
		Assert.Equal("Hi", Play.Text("copy"));
		Assert.Equal(new Vector3(2, 1, 1), dummy.transform.localScale);
		Assert.Equal("DummyWhite", dummy.GetComponent<SpriteRenderer>().sprite.name);
		// A 100-pixel drag moves the rock to about x 1, and it stays there after a second.
		Player.Drag("rock", 100, 0);
		Assert.InRange(rock.transform.position.x, 0.9f, 1.05f);
		Player.Wait(1);
		Assert.InRange(rock.transform.position.x, 0.9f, 1.05f);
	}
}
