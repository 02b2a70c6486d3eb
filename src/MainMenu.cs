/*
 * Builds the level-select menu and prepares the chosen puzzle before the "Puzzle" scene loads.
 * Init loads every sprite under Resources/ImagesLevel and a name list from the FilesName text
 * asset, then lays one box per sprite in a horizontal strip that the swipe handlers slide one box
 * at a time, with idLevel tracking the centred picture. Difficulty buttons change modeGame.
 * PlayGame turns modeGame into a tile count, cuts the picture into square sprites and hands them
 * over through GameStateManager's static fields. The rating dialog and UnlockGame raise a stored
 * counter and rebuild the strip by calling Init again.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Reign;
using System.Collections.Generic;
using System.IO;

public class MainMenu : MonoBehaviour {

	// design
	public GameObject box;
	public GameObject picLevelContainer;
	public GameObject optionPack;
	public TextMesh titleMesh;
	public GameObject buttonLeft;
	public GameObject buttonRight;
	public bool isNoTitle;

	public static MainMenu instance;
	// variable

	private Sprite[] sprites;
	private GameObject[] boxClones;
	private int lengthImage;
	/// <summary>
	/// Index of the picture currently centred in the strip; it must stay equal to how many 4.8-unit
	/// steps the container has moved left.
	/// </summary>
	private int idLevel;
	/// <summary>
	/// Difficulty picked on the menu; it is written back to GameStateManager only in SetModeGame
	/// and PlayGame.
	/// </summary>
	private ModeGame modeGame;
	private TextMesh modeGameText;

	public static List<string> DataList;
	[HideInInspector]
	public bool isOnRating;

	void Start () {
		instance = this;
		Init();
	}

	void Init ()
	{
		GameStateManager.Instance.SetData();
		this.titleMesh.text = GameStateManager.ManifestData.gameName;
		modeGame = GameStateManager.GetModeGame;
		modeGameText = GameObject.Find("btn_option").GetComponentInChildren<TextMesh>();
		// Clearing old boxes first lets UnlockGame call Init again without duplicating the strip.
		picLevelContainer.transform.DeleteChild();
		isNoTitle = GameStateManager.ManifestData.noTitle;

		// The order of the loaded sprites fixes each level's index, so line i of the FilesName
		// asset must be that sprite's name.
		sprites = Resources.LoadAll<Sprite>(@"ImagesLevel");
		
		ReadData();
		lengthImage = sprites.Length;
		idLevel = 0;
		for (int i = 0; i < sprites.Length; i++)
		{
			GameObject clone = Instantiate(box) as GameObject;
			clone.transform.parent = picLevelContainer.transform;
			clone.transform.SetLocalPositionY(0f);
			clone.transform.SetLocalPositionZ(0f);
			SpriteRenderer clonePic = clone.transform.Find("pic").GetComponent<SpriteRenderer>();
			// A level shows its name only when the "UnlockLevel-" key for its index exists;
			// otherwise it shows "?????" and is tinted grey.
			if (PlayerPrefs.HasKey("UnlockLevel-" + i)) {
				clone.transform.FindChild("PanelName").GetComponentInChildren<TextMesh>().text = DataList[i];
			}
			else
			{
				clone.transform.FindChild("PanelName").GetComponentInChildren<TextMesh>().text = "?????";
				clonePic.color = Color.grey;
			}
			if (isNoTitle) {
				clone.transform.FindChild("PanelName").gameObject.SetActive(false);
			}
			clonePic.sprite = sprites[i];
			// The 4.8 spacing equals the swipe step in GetSwipeLeft and GetSwipeRight, so each
			// swipe centres exactly one box.
			clone.transform.SetPositionX(i * 4.8f);
			
			// Levels above GameStateManager.Level are greyed, and PlayGame refuses them; unlocked
			// levels have the first TextMesh in the box cleared.
			if (i > GameStateManager.Level) {
				clonePic.color = Color.grey;
			}
			else
			{
				clone.GetComponentInChildren<TextMesh>().text = string.Empty;
			}
		}
		
		SetModeGame();
	}

	/// <summary>
	/// Highlights the selected difficulty button by giving it sprite frame 1 and the others frame
	/// 0; an unknown mode falls back to the Easy highlight.
	/// </summary>
	void SetModeGame ()
	{
		GameStateManager.GetModeGame = modeGame;
		
		switch (GameStateManager.GetModeGame)
		{
		case ModeGame.Easy:
			optionPack.transform.FindChild("easyButton").GetComponent<Utility.SpriteEx>().SetFrame(1);
			optionPack.transform.FindChild("normalButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			optionPack.transform.FindChild("hardButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			break;
		case ModeGame.Normal:
			optionPack.transform.FindChild("easyButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			optionPack.transform.FindChild("normalButton").GetComponent<Utility.SpriteEx>().SetFrame(1);
			optionPack.transform.FindChild("hardButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			break;
		case ModeGame.Hard:
			optionPack.transform.FindChild("easyButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			optionPack.transform.FindChild("normalButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			optionPack.transform.FindChild("hardButton").GetComponent<Utility.SpriteEx>().SetFrame(1);
			break;
		default:
			optionPack.transform.FindChild("easyButton").GetComponent<Utility.SpriteEx>().SetFrame(1);
			optionPack.transform.FindChild("normalButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			optionPack.transform.FindChild("hardButton").GetComponent<Utility.SpriteEx>().SetFrame(0);
			break;
		}
	}

	public void PlayAfterInputName ()
	{
		PlayGame();
	}

	/// <summary>
	/// If the stored rating flag is already 1, two levels are unlocked at once, and the rating
	/// dialog is still shown unless it is already open.
	/// </summary>
	public void UnlockButton ()
	{
		bool isRateGame = EncryptedPlayerPrefs.GetInt("okelah") == 1 ? true : false;
		if (isRateGame) {
			UnlockGame();
		}
		
		if (!isOnRating) {
			isOnRating = true;
			MessageBoxManager.Show(@"Rate", @"Rate this game for better improvemen. Then you will get free unlock 2 level. Thanks", MessageBoxTypes.OkCancel, mbcallback);
		}
	}

	/// <summary>
	/// Adds 2 to the stored "DataLevel" count and rebuilds the menu; with no key it starts from 0,
	/// so the first unlock stores 2 and the next stores 4.
	/// </summary>
	void UnlockGame ()
	{
		int i = 0;
		if (PlayerPrefs.HasKey("DataLevel"))
		{
			i = PlayerPrefs.GetInt("DataLevel");
		}
		PlayerPrefs.SetInt("DataLevel", i+2);
		Init();
	}

	/// <summary>
	/// Clears isOnRating first so the dialog can be opened again. OK opens the store after 0.3 s
	/// and unlocks levels right away; Cancel changes nothing.
	/// </summary>
	private void mbcallback(MessageBoxResult result)
	{
		isOnRating = false;
		
		// Check for button clicked using result object
		if(result == MessageBoxResult.Ok)
		{
			Invoke(@"CallRate", 0.3f);
			UnlockGame();
		}
		else if(result == MessageBoxResult.Cancel)
		{
			Debug.Log(@"How sad...");
		}
	}

	void CallRate ()
	{
		// Storing the flag here makes later unlock presses unlock immediately.
		EncryptedPlayerPrefs.SetInt("okelah", 1);
		
		MarketingDesc marketingDesc = new MarketingDesc();
		
		marketingDesc.Editor_URL = "http://www.gamestudio.example/"; // Put a uri as a backup mostly used for the inspector test simulation.
		
		marketingDesc.Win8_PackageFamilyName = ""; // You can find this if you have already uploaded it to the store named your package.
		
		marketingDesc.iOS_AppID = "";
		
		marketingDesc.BB10_AppID = "";
		
		marketingDesc.Android_MarketingStore = MarketingStores.GooglePlay; // Pick your Android store, you can use this to control which Android store you want to send your user depending on which store you are only uploading to.
		
		marketingDesc.Android_GooglePlay_BundleID = GameStateManager.ManifestData.bundleId; // If you only publish to GooglePlay you can just put the bundle ID which you can find inside the "AndroidManifest.xml" or under "Bundle Identifier" in Unity's player settings, if you have many publish stores you should use this in conjunction with the "Android_MarketingStore" enum.
		
		MarketingManager.OpenStoreForReview(marketingDesc);
	}

	// Update is called once per frame
	void Update () {

		// Hides the left arrow on the first picture and the right arrow on the last.
		if (idLevel == 0) {
			buttonLeft.SetActive(false);			
		}
		else
		{
			buttonLeft.SetActive(true);
		}

		if (idLevel == sprites.Length - 1) {
			buttonRight.SetActive(false);			
		}
		else
		{
			buttonRight.SetActive(true);
		}
	}

	/// <summary>
	/// Fills DataList with one entry per line of the FilesName text asset, in file order, replacing
	/// any earlier list.
	/// </summary>
	void ReadData ()
	{
		StringReader reader = null;

		DataList = new List<string>();

		// Read the file and display it line by line.
		UnityEngine.Object data = Resources.Load("FilesName", typeof(TextAsset));
		reader = new StringReader((data as TextAsset).text);
		
		List<string> nameList = new List<string>();
		
		if (reader == null)
		{
			Debug.Log("data not found or not readable");
		}
		else
		{
			string line;
			while ((line = reader.ReadLine()) != null) 
			{
				nameList.Add(line);
			}
		}

		DataList = nameList;
	}

	[Signal]
	void PlayGame (){
		
		// A locked level does nothing.
		if (idLevel > GameStateManager.Level) {
			return;	
		}

		// Until GamePlayManager.RunningSecond is true, the text field is opened instead of the
		// game; PlayAfterInputName calls PlayGame again afterwards.
		if (!GamePlayManager.RunningSecond) {
			GameObject guiTextField = GameObject.Find("textField");
			guiTextField.GetComponent<GuiTextField>().CallTextField();
			return;
		}

		int i = 0;
		
		GameStateManager.GetModeGame = modeGame;

		// Easy, Normal and Hard give 3, 4 and 5 tiles per side.
		switch (modeGame)
		{
			case ModeGame.Easy:
				i = 3;
				break;
			case ModeGame.Normal:
				i = 4;
				break;
			case ModeGame.Hard:
				i = 5;
				break;
			default:
				break;
		}

		GameStateManager.Dimension = i;

		GameStateManager.IdLevel = idLevel;
		
		GameStateManager.CurrentSprite = sprites[idLevel];

		int lPecah = GameStateManager.Dimension * GameStateManager.Dimension;

		GameStateManager.CurrentSpriteArr = new Sprite[lPecah];

		Texture2D tex = sprites[idLevel].texture;
		// Integer division before the float conversion: a 600-pixel-wide texture on Normal gives
		// 150, while 601 would also give 150.
		float width = tex.width / i;
		GameStateManager.WidhtImage = width;
		for (int a = 0; a < lPecah; a++) {
			// Tile a sits in column a % i and row a / i, counted from the texture's bottom-left
			// corner; with i = 4 and width 150, tile 5 is Rect(150, 150, 150, 150). Each tile is a
			// square whose side comes from the texture width.
			GameStateManager.CurrentSpriteArr[a] = Sprite.Create(tex, new Rect(a % i * width, a/i*width, width, width), new Vector2(0,0));
		}

		GamePlayManager.LoadScene("Puzzle");
	}
	
	[Signal]
	void GetSwipeLeft (){
		// The IsTweening guard blocks a new swipe while the strip is still moving, so idLevel
		// cannot run ahead of the strip's position.
		if (idLevel < lengthImage-1)
		{
			if (!DOTween.IsTweening(picLevelContainer.transform)) {
				++idLevel;
				picLevelContainer.transform.DOLocalMoveX(picLevelContainer.transform.GetPositionX() - 4.8f, 0.4f, false).SetEase(Ease.InCirc);
			}
		}
	}

	[Signal]
	void GetSwipeRight (){
		if (idLevel > 0) {
			if (!DOTween.IsTweening(picLevelContainer.transform)) {
				--idLevel;
				picLevelContainer.transform.DOLocalMoveX(picLevelContainer.transform.GetPositionX() + 4.8f, 0.4f, false).SetEase(Ease.InCirc);
			}
		}
	}

	
	[Signal]
	void GoToLeaderBoard(){
		GamePlayManager.LoadScene("Leaderboard");
	}

	[Signal]
	void GoRate(){
		CallRate();
	}

	[Signal]
	void SetOption(){
		// Cycles Easy → Normal → Hard → Easy and updates the label text.
		if (modeGame == ModeGame.Easy)
		{
			modeGameText.text = "Normal";
			modeGame = ModeGame.Normal;
		}
		else if(modeGame == ModeGame.Normal)
		{
			modeGameText.text = "Hard";
			modeGame = ModeGame.Hard;
		}
		else if(modeGame == ModeGame.Hard)
		{
			modeGameText.text = "Easy";
			modeGame = ModeGame.Easy;
		}
	}

	[Signal]
	void SetOptionEasy ()
	{
		modeGame = ModeGame.Easy;
		SetModeGame();
	}

	[Signal]
	void SetOptionNormal ()
	{
		modeGame = ModeGame.Normal;
		SetModeGame();
	}

	[Signal]
	void SetOptionHard ()
	{
		modeGame = ModeGame.Hard;
		SetModeGame();
	}

	[Signal]
	void GoMoreGame (){
		GamePlayManager.LoadScene("GamesBoard");
	}

}
