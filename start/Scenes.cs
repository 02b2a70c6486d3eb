/*
 * The scenes that the scripts load, built the way Unity's loader would build them: only the objects
 * and inspector values that the scripts look up or read. Prefabs wait under an inactive holder, so
 * only their clones are live.
 */
using System.Collections.Generic;
using Headless;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public static class Scenes {
	/// <summary>
	/// The one holder is shared by every scene built here. If it has been destroyed, it compares
	/// equal to null under Unity's equality, and Prefabs builds a new one.
	/// </summary>
	static GameObject prefabs;

	/// <summary>
	/// Each scene name is mapped to the method that builds it. TitleScreen and Menu both use Intro,
	/// so they come out identical.
	/// </summary>
	public static void Register () {
		Player.Register("SplashScreen", () => Manager(GamePlayManager.GameStatus.SplashScreen));
		Player.Register("TitleScreen", Intro);
		Player.Register("Menu", Intro);
		Player.Register("Puzzle", Puzzle);
		Player.Register("Leaderboard", Leaderboard);
		Player.Register("GamesBoard", GamesBoard);
	}

	static void Intro () {
		Manager(GamePlayManager.GameStatus.Intro);
		GameObject sound = new GameObject("SoundManager");
		// Set fills the named inspector field. The game music gets three clips, and the intro gets
		// one.
		sound.AddComponent<SoundManager>().Set("SoundIntro", Clip("menu_music")).Set("SoundGame", new[] { Clip("game_music_1"), Clip("game_music_2"), Clip("game_music_3") });
		SoundEffectsHelper effects = new GameObject("SoundEffectsHelper", typeof(AudioSource)).AddComponent<SoundEffectsHelper>();
		effects.transSound = Clip("transition");
		effects.gradeSound = Clip("grade_up");
		effects.gameOverSound = Clip("game_over");
		// AdsCalls and InterstitialAdDemo are only added as components; none of their fields are
		// given values.
		new GameObject("AdsCalls", typeof(AdsCalls));
		new GameObject("InterstitialAdDemo", typeof(InterstitialAdDemo));
		GameObject analytics = new GameObject("AnalyticsManager", typeof(GoogleAnalyticsV3));
		// The analytics manager points at the GoogleAnalyticsV3 that sits on the same object.
		analytics.AddComponent<AnalyticsManager>().googleAnalytics = analytics.GetComponent<GoogleAnalyticsV3>();

		// The level box is a template held under the inactive holder. Its children keep the exact
		// names lock, pic and PanelName, because the scripts look them up by name on each copy.
		GameObject box = Object("box", Prefabs(), 0, 0);
		Label("lock", box.transform, 0, 0, "LOCKED");
		Picture("pic", box.transform, 0, 0, "frame");
		Label("PanelName", box.transform, 0, -1.6f, "");

		GameObject menuObject = new GameObject("MainMenu");
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		menu.box = box;
		menu.picLevelContainer = Object("picLevelContainer", null, 0, 0.4f);
		menu.titleMesh = Label("title", null, 0, 2.1f, "").GetComponent<TextMesh>();
		menu.optionPack = Object("optionPack", null, 0, -1.7f);
		Toggle("easyButton", menu.optionPack.transform, -1.5f, 0, menuObject, "SetOptionEasy");
		Toggle("normalButton", menu.optionPack.transform, 0, 0, menuObject, "SetOptionNormal");
		Toggle("hardButton", menu.optionPack.transform, 1.5f, 0, menuObject, "SetOptionHard");
		// The arrows are crossed on purpose of effect: pressing the left arrow sends
		// GetSwipeRight, the same message a swipe to the right sends (see the Swipes call below),
		// and the right arrow does the reverse.
		menu.buttonLeft = Button("btn_left", null, -3.4f, 0.4f, menuObject, "GetSwipeRight");
		menu.buttonRight = Button("btn_right", null, 3.4f, 0.4f, menuObject, "GetSwipeLeft");
		// The option button's label starts out as "Easy". It is built under the button's
		// transform.
		Label("label", Button("btn_option", null, 2.8f, -1.7f, menuObject, "SetOption").transform, 0, 0, "Easy");
		Button("btn_play", null, 0, -1.1f, menuObject, "PlayGame");
		Button("btn_leaderboard", null, -3.2f, -2, menuObject, "GoToLeaderBoard");
		Button("btn_rate", null, -2.2f, -2, menuObject, "GoRate");
		Button("btn_more", null, 2.2f, -2, menuObject, "GoMoreGame");
		// Unlike the other menu buttons, this one has no press signal and no click sound;
		// ButtonManager, set to Unlock, handles it.
		GameObject unlock = Picture("btn_unlock", null, 3.2f, -2, "btn_unlock");
		unlock.AddComponent<ButtonComponent>();
		unlock.AddComponent<ButtonManager>().buttonTipe = ButtonManager.ButtonName.Unlock;

		GameObject textField = Object("textField", null, 0, 3);
		// The text field starts at y 3. Its move animation lasts 0.5 seconds and does not play by
		// itself; toPos gives (0, 1) as where it should go.
		textField.AddComponent<GuiTextField>().toPos = new Vector2(0, 1);
		AnimateManager move = textField.AddComponent<AnimateManager>();
		move.autoPlay = false;
		move.animasiControls = new[] { new AnimasiControl { tipe = AnimateTipe.move, duration = 0.5f } };
		Label("text", textField.transform, 0, 0, "");

		// Up and down get no method, so a vertical swipe on the menu calls nothing.
		Swipes(menuObject, "GetSwipeLeft", "GetSwipeRight", null, null);
		Promotion(false);
	}

	static void Puzzle () {
		Manager(GamePlayManager.GameStatus.Play);
		GameObject gameObj = new GameObject("Game9Puzzle");
		Game9Puzzle game = gameObj.AddComponent<Game9Puzzle>();
		// The parent of the pieces and the preview both sit at y 0.3, so the preview lines up over
		// the grid.
		game.parentPic = Object("ParentPic", null, 0, 0.3f);
		Pic9Puzzle puzzle = game.parentPic.AddComponent<Pic9Puzzle>();
		puzzle.previewSprite = Picture("preview", null, 0, 0.3f, "preview");
		// The preview is placed at z -1, one unit off the other objects, which are all built at z
		// 0.
		puzzle.previewSprite.transform.SetPositionZ(-1);
		puzzle.shadowGrid = Blank("shadow");
		game.winText = Label("winText", null, 0, 2, "");
		AnimateManager punch = game.winText.AddComponent<AnimateManager>();
		punch.autoPlay = false;
		// The win text gets a one-second scale punch of 0.3 on x and y. It plays only when
		// started.
		punch.animasiControls = new[] { new AnimasiControl { tipe = AnimateTipe.scale, isPunch = true, animateValue = new Vector3(0.3f, 0.3f, 0), duration = 1 } };
		game.starParticle = new GameObject("starParticle", typeof(ParticleSystem));
		game.blackPanel = Picture("blackPanel", null, 0, 0, "black");
		game.moveMesh = Label("moveText", null, -3, 2, "").GetComponent<TextMesh>();
		game.recordMesh = Label("recordText", null, 3, 2, "").GetComponent<TextMesh>();
		// The win panel starts at y -8, below the buttons, as the promotion prompt does.
		game.panelWin = Object("panelWin", null, 0, -8);
		Button("btn_next", game.panelWin.transform, 1.5f, -1, gameObj, "NextButtonClick");
		Button("btn_again", game.panelWin.transform, 0.5f, -1, gameObj, "ButtonRestartClick");
		Button("btn_home", game.panelWin.transform, -0.5f, -1, gameObj, "HomeButtonClick");
		Button("btn_share", game.panelWin.transform, -1.5f, -1, gameObj, "ShareButtonClick");
		Button("btn_view", null, -3.4f, 1, gameObj, "ViewPuzzle");
		Button("btn_shuffle", null, -3.4f, 0, gameObj, "ShufflePuzzle");
		Button("btn_restart", null, -3.4f, -1, gameObj, "RestartPuzzle");
		Button("btn_back", null, -3.4f, -2, gameObj, "BackToMenu");
		Swipes(gameObj, "GetSwipeLeft", "GetSwipeRight", "GetSwipeUp", "GetSwipeDown");
		// A LeaderBoard with no row templates is added here as well, unlike the one in the
		// leaderboard scene.
		new GameObject("LeaderBoard", typeof(LeaderBoard));
	}

	static void Leaderboard () {
		Manager(GamePlayManager.GameStatus.Leaderboard);
		LeaderBoard board = new GameObject("LeaderBoard", typeof(LeaderBoard)).GetComponent<LeaderBoard>();
		Label("header", board.transform, 0, 1.5f, "");
		// The two row templates wait under the inactive holder. Only the "FB" row carries a
		// picture.
		board.scoreText = Row("row", false);
		board.scoreTextFB = Row("rowFB", true);
		Label("text_subtitle", null, 0, 2.2f, "");
		Label("label", Picture("btn_option", null, 3, 2.2f, "btn_option").transform, 0, 0, "Easy");
		string[] names = { "btn_day", "btn_week", "btn_all", "btn_easy", "btn_normal", "btn_hard" };
		for (int i = 0; i < names.Length; i++) {
			// These toggles have no target, so they are plain pictures with two frames and get no
			// click sound. The buttons step down by 0.6: btn_day sits at y 1.2 and btn_hard, the
			// sixth, at y -1.8.
			Toggle(names[i], null, 3.2f, 1.2f - i * 0.6f, null, null).AddComponent<LeaderBoardButton>();
		}
		// The back button gets a ButtonComponent with no click clip set, and a LeaderBoardButton
		// rather than a press signal.
		GameObject back = Picture("btn_back", null, -3.4f, -2, "btn_back");
		back.AddComponent<ButtonComponent>();
		back.AddComponent<LeaderBoardButton>();
	}

	static void GamesBoard () {
		// The games board is the one scene that builds the promotion list.
		Manager(GamePlayManager.GameStatus.GameBoard);
		Promotion(true);
	}

	/// <summary>
	/// The promotion manager with its prompt panel below the screen and the peek picture; with
	/// list, the games board's list and its item prefab too.
	/// </summary>
	static void Promotion (bool list) {
		GameObject managerObject = new GameObject("PromotionManager");
		PromotionManager manager = managerObject.AddComponent<PromotionManager>();
		// The peek and icon are blank sprites. The dummy promotion below reuses their blank
		// texture for its single entry.
		manager.moreGamePeek = Blank("more_games_peek");
		manager.moreGameIcon = Blank("more_games_icon");
		manager.dummyPromotion = new CrossPromotion {
			title = "More Games",
			PromotionDataArray = new[] { new PromotionData { name = "Game Studio Games", enableAndroid = true, linkAndroid = "http://www.gamestudio.example/", description = "Every game of the studio.", value = 1 } },
			PromotionImagesIcon = new Texture[] { Blank("dummy_icon").texture },
			PromotionImagesPeek = new Texture[] { Blank("dummy_peek").texture }
		};
		// The prompt panel is a child of the manager and starts at y -8, like the win panel.
		manager.prompPanel = Object("PromptPanel", managerObject.transform, 0, -8);
		Label("text", manager.prompPanel.transform, 0, 1, "");
		Picture("bannerImage", manager.prompPanel.transform, 0, 0, "banner");
		Button("btn_try", manager.prompPanel.transform, -1.5f, -1, managerObject, "TryClick");
		Button("btn_cancel", manager.prompPanel.transform, 0, -1, managerObject, "CancelClick");
		Button("btn_exit", manager.prompPanel.transform, 1.5f, -1, managerObject, "ExitClick");
		// The peek is a uGUI image. It sits under a plain object named Canvas that carries no
		// Canvas component.
		GameObject peek = new GameObject("peekImage", typeof(RectTransform), typeof(Image), typeof(Button));
		peek.transform.parent = Object("Canvas", managerObject.transform, 0, 0).transform;
		// The peek click is wired straight to the manager through the Button listener, not through
		// a Signal.
		peek.GetComponent<Button>().onClick.AddListener(manager.PeekClick);
		if (list) {
			manager.showPromotionList = true;
			manager.promotionList = Object("promotionList", null, 0, 0);
			// The list stays inactive until the manager shows it.
			manager.promotionList.SetActive(false);
			// The row template of the list, with four named children, is kept under the inactive
			// holder so that only its copies are live.
			GameObject item = new GameObject("ContentItem", typeof(RectTransform));
			item.transform.parent = Prefabs();
			new GameObject("icon", typeof(RectTransform), typeof(Image)).transform.parent = item.transform;
			new GameObject("title", typeof(RectTransform), typeof(Text)).transform.parent = item.transform;
			new GameObject("description", typeof(RectTransform), typeof(Text)).transform.parent = item.transform;
			new GameObject("download_button", typeof(RectTransform), typeof(Button)).transform.parent = item.transform;
			manager.contentObject = new ContentListData {
				Header = new GameObject("Header", typeof(RectTransform), typeof(Text)),
				ContentData = new GameObject("ContentData", typeof(RectTransform)),
				ContentItem = item
			};
			// The header and the content container both hang under the list, so they are hidden
			// and shown with it.
			manager.contentObject.Header.transform.parent = manager.promotionList.transform;
			manager.contentObject.ContentData.transform.parent = manager.promotionList.transform;
		}
	}

	static void Manager (GamePlayManager.GameStatus status) {
		new GameObject("Main Camera", typeof(Camera));
		// Every scene gets a camera and a GamePlayManager. The manager's status is set right after
		// the component is added.
		new GameObject("GamePlayManager", typeof(GamePlayManager)).GetComponent<GamePlayManager>().gameStatus = status;
	}

	static void Swipes (GameObject target, string left, string right, string up, string down) {
		SwipeManager swipe = new GameObject("SwipeManager", typeof(SwipeManager)).GetComponent<SwipeManager>();
		// A drag must cover 50 before it counts as a swipe.
		swipe.dragDistance = 50;
		swipe.objectListenerLeft = new Signal { target = target, method = left };
		swipe.objectListenerRight = new Signal { target = target, method = right };
		swipe.objectListenerUp = new Signal { target = target, method = up };
		swipe.objectListenerDown = new Signal { target = target, method = down };
	}

	static Transform Row (string name, bool picture) {
		GameObject row = Object(name, Prefabs(), 0, 0);
		Label("count", row.transform, 0, 0, "");
		Label("name", row.transform, 1, 0, "");
		Label("score", row.transform, 4, 0, "");
		if (picture) {
			Picture("pp", row.transform, -0.5f, 0, "pp");
		}
		return row.transform;
	}

	/// <summary>
	/// A pressable sprite whose signal calls the method on the target.
	/// </summary>
	static GameObject Button (string name, Transform parent, float x, float y, GameObject target, string method) {
		// The sprite takes the same name as the object.
		GameObject button = Picture(name, parent, x, y, name);
		button.AddComponent<ButtonComponent>().Set("audioClick", Clip("click"));
		button.AddComponent<ButtonHitGame>().PressEvent = new Signal { target = target, method = method };
		return button;
	}

	/// <summary>
	/// A button with two frames, off and on.
	/// </summary>
	static GameObject Toggle (string name, Transform parent, float x, float y, GameObject target, string method) {
		// A Toggle with no target falls back to a bare picture: it has no press signal and no
		// click sound.
		GameObject button = target == null ? Picture(name, parent, x, y, name) : Button(name, parent, x, y, target, method);
		// Frame 0 is the off look and frame 1 the on look. Each is a blank sprite named with _off
		// or _on.
		button.AddComponent<SpriteEx>().frames = new List<Sprite> { Blank(name + "_off"), Blank(name + "_on") };
		return button;
	}

	static GameObject Label (string name, Transform parent, float x, float y, string text) {
		GameObject label = Object(name, parent, x, y);
		label.AddComponent<TextMesh>().text = text;
		return label;
	}

	static GameObject Picture (string name, Transform parent, float x, float y, string sprite) {
		GameObject picture = Object(name, parent, x, y);
		picture.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
		return picture;
	}

	static GameObject Object (string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// With a null parent the local position is the world position. Everything here is built at
		// z 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The inactive holder of the scene's prefabs.
	/// </summary>
	static Transform Prefabs () {
		if (prefabs == null) {
			prefabs = new GameObject("Prefabs");
			// Being inactive, the holder keeps every template under it, with their components,
			// from running; only clones made from them are live.
			prefabs.SetActive(false);
		}
		return prefabs.transform;
	}

	/// <summary>
	/// A blank placeholder picture under the art's name.
	/// </summary>
	static Sprite Blank (string name) {
		Texture2D blank = Resources.Load<Texture2D>("DummyWhite");
		Sprite sprite = Sprite.Create(blank, blank.GetRect(), new Vector2(0.5f, 0.5f));
		// Every sprite shares the one white texture, so the name is the only thing that tells them
		// apart.
		sprite.name = name;
		return sprite;
	}

	static AudioClip Clip (string name) {
		// A clip made this way carries a name and nothing else.
		return new AudioClip { name = name };
	}
}
