/*
 * Keeps one manager per scene that persists across loads; the newest scene's copy replaces the
 * older one, so gameStatus always describes the current screen. At scene start, gameStatus decides
 * banner ad placement, whether an interstitial is cached, how the scene fades in and which sound
 * plays. Each frame, Escape is mapped by status to a rating dialog, a promotion prompt or a scene
 * change. Every scene change goes through LoadScene's fade. Name entry opens an Android prompt.
 * Its result arrives in CallBackInput, which saves the name and starts a randomly chosen game.
 */
#region

using System;
using DG.Tweening;
using Reign;
using UnityEngine;
using Utility;
using Object=UnityEngine.Object;
using Random=UnityEngine.Random;
using SoundStats=Utility.SoundStats;

#endregion

public class GamePlayManager : MonoBehaviour {
	/// <summary>
	/// An interstitial is cached on every second counted screen.
	/// </summary>
	private const int N_SCREENS_ADS = 2;
	public GameStatus gameStatus;

	[HideInInspector]
	public bool isOnRating;
	[HideInInspector]
	public bool isPanel;

	/// <summary>
	/// Awake compares this with the stored "garuru" value. On a mismatch it resets "okelah" to 0,
	/// which makes the Escape rating dialog in Update appear again.
	/// </summary>
	private int version = 0;

	private static GamePlayManager _instance;
	public static GamePlayManager instance{
		get{
			// When no manager exists yet, one is found in the scene or created on a new
			// "GameResManager" object, and kept across scene loads.
			if(_instance==null){

				_instance = FindObjectOfType<GamePlayManager>();
				if(_instance==null){
					GameObject container = new GameObject("GameResManager");
					_instance = container.AddComponent<GamePlayManager>();

				}

				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public static bool RunningSecond;

	void Awake () {
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad (this);
			if(!EncryptedPlayerPrefs.HasKey("garuru")){
				EncryptedPlayerPrefs.SetInt("garuru",0);
			}
			if(EncryptedPlayerPrefs.GetInt("garuru") != version){
				EncryptedPlayerPrefs.SetInt("okelah",0);
				EncryptedPlayerPrefs.SetInt("garuru",version);
			}
		}
		else
		{
			// A later scene's manager destroys the older one and takes its place, so that scene's
			// inspector settings, such as gameStatus, win.
			if (this != _instance) {
				print("On This :"+gameStatus);
				Destroy(_instance.gameObject);

				_instance = this;
			}
		}
	}

	void Start () {
		// Only these statuses count screens and show the bottom banner. For example, CountAds
		// values 2, 4, 6 trigger caching. All other statuses hide the banner and move it to the
		// top.
		if(gameStatus == GameStatus.Intro || gameStatus == GameStatus.Play || gameStatus == GameStatus.Transition || gameStatus == GameStatus.Win){
			GameStateManager.CountAds++;
			if(InterstitialAdDemo.Singleton != null && GameStateManager.CountAds % N_SCREENS_ADS == 0){
				InterstitialAdDemo.ad.Cache();
			}
			if(AdsCalls.Singleton != null){
				AdsCalls.ad.SetGravity(AdGravity.BottomCenter);
				AdsCalls.ad.Visible = true;
				AdsCalls.ad.Refresh();
			}
		}
		else{
			if(AdsCalls.Singleton != null){
				AdsCalls.ad.Visible = false;
				AdsCalls.ad.SetGravity(AdGravity.TopCenter);
			}
		}
		switch(gameStatus){
			
			// The splash fades out over 1 second, then 5 seconds later fades into TitleScreen.
			case GameStatus.SplashScreen:
				TransitionEffect.instance.nextScene = "";
				TransitionEffect.instance.fadeDuration = 1f;
				TransitionEffect.instance.StartFadeOut();
				Invoke("InvokeFadeToTitle",5f);
				break;
			default:
				TransitionEffect.instance.nextScene = "";
				TransitionEffect.instance.StartFadeOut();
				break;
		}

		if(gameStatus == GameStatus.Intro){ 
			SoundManager.instance.ChangeSound(SoundStats.SoundMenu);
			SoundManager.instance.audio.loop = true;
		}
		if(gameStatus == GameStatus.Transition){ 
			SoundEffectsHelper.instance.MakeTransSound();
		}
		if(gameStatus == GameStatus.GradeUp){
			SoundEffectsHelper.instance.MakeGradeSound();
		}
		if(gameStatus == GameStatus.GameOver){ 
			SoundEffectsHelper.instance.MakeGameOverSound();
		}
		
	}

	private void InvokeFadeToTitle(){
		TransitionEffect.instance.StartFadeIn(0f,"TitleScreen");
	}


	public void CallInputName(){
		// The Java prompt receives this object's name, along with the saved name or "playerAndro"
		// when GetString returns null. CallBackInput later reads the entered text from the same
		// Java class.
		if(!RunningSecond){
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			string oldVal = EncryptedPlayerPrefs.GetString("namethunder") == null ? "playerAndro" : EncryptedPlayerPrefs.GetString("namethunder");
			//call promp panel
			AndroidJavaClass jMainActivity = new AndroidJavaClass("com.Quavilio.SelnoNex.MainActivity");
			jMainActivity.CallStatic("ShowInputPrompt",currentActivity,gameObject.name,"Input Name","Use for leaderboard",oldVal);
		}
	}

	public static void Restart () {
		instance.gameStatus = GameStatus.Intro;
	}

	public void StartInvoke(float t){
		// Schedules a call by name to a "GameOver" method after t seconds. StopInvoke cancels any
		// pending one.
		Invoke("GameOver",t);
	}

	public void StopInvoke(){
		 CancelInvoke("GameOver");
	}
	void Update() {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {

			switch(instance.gameStatus){
				case GameStatus.Intro:
					// The rating dialog repeats until "okelah" is set to 1. While it is open,
					// isOnRating blocks new dialogs from another Escape press.
					if(EncryptedPlayerPrefs.GetInt("okelah") == 0){
						if(!isOnRating){
							isOnRating = true;
							MessageBoxManager.Show("Rate","Rate this game for better improvement, thanks",MessageBoxTypes.OkCancel,mbcallback);
						}
					}
					else{
						PromotionManager.Instance.TogglePrompt();
					}
					break;
				case GameStatus.ChangeRoom:
				case GameStatus.Shop:
					Application.LoadLevel("Barrack");
					break;
				case GameStatus.BarrackRoom:
					Application.LoadLevel("TitleScreen");
					break;
				case GameStatus.GameOver:
					// Data is saved before leaving the game-over screen.
					GameStateManager.Instance.SetData();
					Application.LoadLevel("TitleScreen");
					SoundManager.instance.ChangeSound(SoundStats.SoundMenu);

					break;
				case GameStatus.Win:
					break;
				case GameStatus.Leaderboard:
					Application.LoadLevel("Menu");
					break;
				case GameStatus.Tutorial:
					break;
				case GameStatus.Play:
					break;
				case GameStatus.GameBoard:
					LoadScene("Menu");
					break;
			}
		}
	}

	public enum SceneName {
		TitleScreen,
		GameOver,
		LeaderBoard,
		IntroGame,
		ScoreBoard,
		SplashScreen,
		Transtition,
		Barrack
	}

	public static void LoadScene(string NextScene){
		// Every scene change starts a fade, with no delay, that ends in the named scene.
		TransitionEffect.instance.StartFadeIn(0f,NextScene);
	}
	
	public enum GameStatus{
		SplashScreen,
		Intro,
		CountDown,
		Play,
		Pause,
		GameOver,
		Transition,
		Credit,
		Loading,
		Leaderboard,
		Tutorial,
		ChangeRoom,
		Shop,
		GradeUp,
		Win,
		BarrackRoom,
		GameBoard
	}

	public void LoadIntro(int id){
		ApplicationData.currentLevel = id;

		LoadScene("IntroScreen");
	}

	public static void LoadGame(){
		// Range(0,11) gives 0 to 10. The draw repeats until it differs from the current level, so
		// with IdLevel 4 a roll of 4 is drawn again.
		int val = Random.Range(0,ApplicationData.MAX_GAME);//nilai random game
		while(val == GameStateManager.IdLevel)
			val = Random.Range(0,ApplicationData.MAX_GAME);
		GameStateManager.IdLevel = val;
		if(!GameStateManager.TutorialIsWatched(val)){//belum nonton tutorial
			instance.LoadIntro();
		}else{
			LoadGame(val);
		}
	}

	void LoadIntro(){
		LoadScene("IntroGame");
	}

	public static void LoadGame(int id){
		// Ids 9 and 10 load the same scene. An id outside 0 to 10 loads nothing, but the music
		// still changes.
		switch(id){
			case 0:
				LoadScene("GameGhostHit");
				break;
			case 1:
				LoadScene("GameGhostBite");
				break;
			case 2:
				LoadScene("VampireJump");
				break;
			case 3:
				LoadScene("ZombieClimbing");
				break;
			case 4:
				LoadScene("SkeletonRebuilt");
				break;
			case 5:
				LoadScene("ChaseGhost");
				break;
			case 6:
				LoadScene("WolfShift");
				break;
			case 7:
				LoadScene("FrankesteinHead");
				break;
			case 8:
				LoadScene("PocongJump");
				break;
			case 9:
			case 10:
				LoadScene("ChuckLumber");
				break;
		}
		SoundManager.instance.ChangeSoundGame(GameStateManager.GetRankLevel());
	}

	void mbcallback(MessageBoxResult result)
	{
		isOnRating = false;
		// Ok marks the game as rated and opens its Google Play page, using the bundle id from the
		// manifest data. Cancel quits the application.
		if (result == MessageBoxResult.Ok)
		{
			EncryptedPlayerPrefs.SetInt("okelah",1);
			MarketingDesc marketingDesc = new MarketingDesc();
			marketingDesc.Editor_URL = "http://quavilio.example/";
			marketingDesc.Win8_PackageFamilyName = "";
			marketingDesc.iOS_AppID = "";
			marketingDesc.BB10_AppID = "";
			marketingDesc.Android_MarketingStore = MarketingStores.GooglePlay;
			marketingDesc.Android_GooglePlay_BundleID = GameStateManager.ManifestData.bundleId;
			MarketingManager.OpenStoreForReview(marketingDesc);
		}
		else if(result == MessageBoxResult.Cancel)
		{
			Debug.Log("How sad...");
			Application.Quit();
		}
	}

	public void CallBackInput(string message){
		// Only the exact message "Succes" saves the entered text. Any other message stores
		// "playerAndro". Either way a random game is loaded next.
		if(message == "Succes"){
			AndroidJavaClass jMainActivity = new AndroidJavaClass("com.Quavilio.SelnoNex.MainActivity");
			string valInput = jMainActivity.GetStatic<string>("valueInput");
			EncryptedPlayerPrefs.SetString("namethunder",valInput);
		}
		else{
			EncryptedPlayerPrefs.SetString("namethunder","playerAndro");
		}
		LoadGame();
	}
}
