/*
 * Runs one sliding-puzzle scene. Each frame it copies Pic9Puzzle's move counter and the stored
 * best into text meshes, and it forwards swipe signals to the puzzle until the game is won. On a
 * win it submits a score to the leaderboard and saves the level unlock and best time. It then
 * shows a win title and, two seconds later, slides in the win panel. Level id, mode, grid size and
 * sliced sprites are shared through GameStateManager's static state. Start must run before Update,
 * because it sets picPuzzle.
 */
using UnityEngine;
using Reign;
using DG.Tweening;

public class Game9Puzzle : MonoBehaviour {

	public GameObject parentPic;
	
	private Pic9Puzzle picPuzzle;

	public GameObject winText;

	public GameObject starParticle;

	public GameObject blackPanel;

	public static Game9Puzzle instance;

	public bool isWin;

	public TextMesh moveMesh;

	public TextMesh recordMesh;

	public GameObject panelWin;

	int movePuzzle;

	int highscore;

	bool isGoingOut;

	// Use this for initialization
	void Start () {
		winText.SetActive(false);
		blackPanel.SetActive(false);
		instance = this;
		picPuzzle = parentPic.GetComponent<Pic9Puzzle>();
		isWin = false;
		highscore = 0;
		// The best score is stored per level and mode. For example, level 3 in Easy uses
		// "HighScore-3-Easy". A value of 0 stands for no record.
		if(PlayerPrefs.HasKey("HighScore-"+GameStateManager.IdLevel+"-"+GameStateManager.GetModeGame.ToString())){
			highscore = PlayerPrefs.GetInt("HighScore-"+GameStateManager.IdLevel+"-"+GameStateManager.GetModeGame.ToString());
		}
	}
	
	// Update is called once per frame
	void Update () {
		movePuzzle = picPuzzle.movePuzzle;
		if(moveMesh != null)
			moveMesh.text = ""+movePuzzle;
		if(recordMesh != null)
			recordMesh.text = " "+highscore;

		// GetKey is true on every frame the key is held. BackToMenu's isGoingOut flag keeps this
		// from opening more than one dialog or scene load.
		if(Input.GetKey(KeyCode.Escape)){
			BackToMenu();
		}
	}

	[Signal]
	void GetSwipeLeft(){
		if(!isWin)
			picPuzzle.SetMoveLeft();
	}

	[Signal]
	void GetSwipeRight(){
		if(!isWin)
			picPuzzle.SetMoveRight();
	}

	[Signal]
	void GetSwipeUp(){
		if(!isWin)
			picPuzzle.SetMoveUp();
	}

	[Signal]
	void GetSwipeDown(){
		if(!isWin)
			picPuzzle.SetMoveDown();
	}

	[Signal]
	void BackToMenu(){
		// isGoingOut is cleared only in the dialog callback. After a won game it stays set, so the
		// menu load is only requested once.
		if(!isGoingOut){
			isGoingOut = true;
			if(!isWin){
				MessageBoxManager.Show("Back to menu","Are you sure? \nThe progress will not be saved",MessageBoxTypes.OkCancel,callback);
			}
			else{
				GamePlayManager.LoadScene("Menu");
			}
		}
	}

	[Signal]
	void ShufflePuzzle(){
		picPuzzle.Shuffle();
	}

	[Signal]
	void RestartPuzzle(){
		GamePlayManager.LoadScene("Puzzle");
	}

	[Signal]
	void ViewPuzzle(){
		picPuzzle.View();
	}

	[Signal]
	void ShareButtonClick(){
		//get current moves
		string n = ""+picPuzzle.movePuzzle;
		string gName = GameStateManager.ManifestData.gameName;
		string link = GameStateManager.ManifestData.linkGame;
		// Sharing calls a static shareText method on the app's Java MainActivity through Unity's
		// Android bridge, passing the current activity. It needs an Android player to work.
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass jMainActivity = new AndroidJavaClass("com.Quavilio.SelnoNex.MainActivity");
		jMainActivity.CallStatic("shareText",currentActivity,gName,"I got score "+n+" can you beat me?! "+link,"send via");
	}

	[Signal]
	void HomeButtonClick(){
		BackToMenu();
	}


	[Signal]
	void NextButtonClick(){
		Sprite[] allData = Resources.LoadAll<Sprite>("ImagesLevel");
		// Levels are the sprites under Resources/ImagesLevel. The id only advances while a later
		// sprite exists. On the last level this falls back to BackToMenu instead of loading a
		// puzzle.
		if(GameStateManager.IdLevel < allData.Length-1){
			GameStateManager.IdLevel++;
		}
		else{
			BackToMenu();
			return;
		}
		GameStateManager.CurrentSprite = allData[GameStateManager.IdLevel];
		int dimension = GameStateManager.Dimension;
		int dimSq = dimension*dimension;
		GameStateManager.CurrentSpriteArr = new Sprite[dimSq];
		Texture2D tex = allData[GameStateManager.IdLevel].texture;
		// tex.width and dimension are both ints, so the division truncates before conversion to
		// float. A 512-pixel width with dimension 3 gives 170-pixel tiles, and the remaining 2
		// pixels go unused.
		float texD = tex.width/dimension;
		GameStateManager.WidhtImage = texD;
		for(int i = 0; i < dimSq;i++){
			// Tile i takes column i%dimension and row i/dimension. Unity texture rects start at
			// the bottom-left, so with dimension 3, tile 0 is the bottom-left square and tile 5 is
			// column 2, row 1.
			GameStateManager.CurrentSpriteArr[i] = Sprite.Create(tex,new Rect((i%dimension)*texD,(i/dimension)*texD,texD,texD),new Vector2(0,0));
		}
		GamePlayManager.LoadScene("Puzzle");
	}
	
	[Signal]
	void ButtonRestartClick(){
		panelWin.transform.DOMoveY(-8,1f).SetEase(Ease.InOutElastic);
		// The restart is delayed by the same 1 second as the panel tween, so the panel finishes
		// moving away first.
		Invoke("RestartPuzzle",1f);
	}

	void callback(MessageBoxResult result)
	{
		isGoingOut = false;
		if (result == MessageBoxResult.Ok)
		{
			GamePlayManager.LoadScene("Menu");
		}
	}

	public void CallWin(){
		// The fallback name uses a number from 0 to 999, since the int overload of Random.Range
		// excludes its upper bound.
		string n = "player "+Random.Range(0,1000);
		if(EncryptedPlayerPrefs.HasKey("namethunder")){
			n = EncryptedPlayerPrefs.GetString("namethunder");
		}
		int indexLv = 0;
		// Modes other than Easy, Normal and Hard keep index 0.
		switch(GameStateManager.GetModeGame){
			case ModeGame.Easy:
				indexLv = 0;
				break;
			case ModeGame.Normal:
				indexLv = 1;
				break;
			case ModeGame.Hard:
				indexLv = 2;
				break;
		}

		// The score is the whole seconds since the scene loaded, truncated; 83.7 s becomes 83.
		// This replaces the move count, and the same value goes to the leaderboard and the
		// best-score check.
		movePuzzle = (int)Time.timeSinceLevelLoad;
		LeaderBoard.instance.SendDataID(n,movePuzzle,indexLv);
		print("Nice Move");

		int lastLv = 0;

		if(PlayerPrefs.HasKey("DataLevel")){
			lastLv = PlayerPrefs.GetInt("DataLevel");	
		}

		// DataLevel only ever grows. It records one past the highest level id finished.
		if(lastLv < GameStateManager.IdLevel+1){
			lastLv = GameStateManager.IdLevel+1;
		}

		// Lower times are better. A stored 0 means no record yet, so any time replaces it.
		if(highscore > movePuzzle || highscore == 0){
			highscore = movePuzzle;
		}

		PlayerPrefs.SetInt("DataLevel",lastLv);
		PlayerPrefs.SetInt("UnlockLevel-"+GameStateManager.IdLevel,1);
		PlayerPrefs.SetInt("HighScore-"+GameStateManager.IdLevel+"-"+GameStateManager.GetModeGame.ToString(),highscore);

		starParticle.particleSystem.Play();

		isWin = true;
		winText.SetActive(true);
		// The win title comes from MainMenu.DataList at the current level id, so that list must
		// have an entry for every level.
		winText.GetComponent<TextMesh>().text = MainMenu.DataList[GameStateManager.IdLevel];
		winText.GetComponent<AnimateManager>().PlayTweens();

		Invoke("CallWinPanel",2f);
	}

	private void CallWinPanel(){
		blackPanel.SetActive(true);
		panelWin.transform.DOMoveY(0.2f,1f).SetEase(Ease.InBack);
	}

	void GoBack(){
		GamePlayManager.LoadScene("Menu");
	}
}
