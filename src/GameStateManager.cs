/*
 * Shared state of the game between scenes: the chosen level, difficulty and sliced picture that
 * the menu hands to the puzzle, the stored level count, the manifest data read once from
 * Resources, and the sound and music switches.
 */
using UnityEngine;

public class GameStateManager {

	public static int CountAds;

	public static int IdLevel;
	public static int Level;
	public static int Dimension;
	public static ModeGame GetModeGame;

	public static Sprite CurrentSprite;
	public static Sprite[] CurrentSpriteArr;
	public static float WidhtImage;

	public static bool Sound = true;
	public static bool Music = true;

	private static GameStateManager _instance;
	public static GameStateManager Instance {
		get {
			if (_instance == null) {
				_instance = new GameStateManager();
			}
			return _instance;
		}
	}

	private static ManifestData _manifestData;
	public static ManifestData ManifestData {
		get {
			if (_manifestData == null) {
				_manifestData = ManifestContainer.LoadFromResource("Manifest").manifestData;
			}
			return _manifestData;
		}
	}

	/// <summary>
	/// Reads the stored level count, which Game9Puzzle and MainMenu write under "DataLevel".
	/// </summary>
	public void SetData () {
		Level = PlayerPrefs.GetInt("DataLevel");
	}

	public static bool TutorialIsWatched (int id) {
		return PlayerPrefs.GetInt("Tutorial-" + id) == 1;
	}

	public static int GetRankLevel () {
		return ApplicationData.GetRankLevel(Level);
	}
}
