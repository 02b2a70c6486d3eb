/*
 * Holds game-wide data for the minigames: preference key names, per-game titles, tutorials and
 * animations, difficulty tables, timer speeds and best scores and ranks. The lowercase instance
 * property finds a scene copy or instantiates the ApplicationData prefab from Resources and keeps
 * it across scene loads, while Awake destroys later duplicates. Callers set currentLevel and
 * currentScore, CalculateScore turns them into a rank, and SetScoreRank and SetScore store the
 * best values per level in PlayerPrefs. Integer division maps a level count to timer, difficulty
 * and rank steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ApplicationData : MonoBehaviour
{
	public const string PREF_BEST_SCORE = "zxzxzx";

	public const string PREF_MONEY = "joenmac";
	public const string PREF_DIAMOND = "agumon";

	public const string PREF_SHARING = "moenmoen";
	public const string PREF_RATING = "okelah";

	/// <summary>
	/// PREF_ALIAS holds the same text as the literal key GuiTextField reads and writes through
	/// EncryptedPlayerPrefs, so the two must change together.
	/// </summary>
	public const string PREF_ALIAS = "namethunder";
	public const string PREF_VERSION = "garuru";

	public const string PREF_ITEM_PASS = "zlgieu";
	public const string PREF_ITEM_REVIVE = "fkelpss";

	public const string PREF_GAME_0 = "blastoise"; //perang bantal
	public const string PREF_GAME_1 = "charizad"; // gigit koin
	public const string PREF_GAME_2 = "charmender"; //paku
	public const string PREF_GAME_3 = "gigas"; //kerupuk
	public const string PREF_GAME_4 = "rayq";  // Goroban
	public const string PREF_GAME_5 = "dragonball"; // lompat kelereng
	public const string PREF_GAME_6 = "zuper"; // memiripan gabungan
	public const string PREF_GAME_7 = "zetafire"; // Balap bakiak
	public const string PREF_GAME_8 = "gabugabu"; //Sack race
	public const string PREF_GAME_9 = "agito"; //Tebak gavel
    public const string PREF_GAME_10 = "poertr"; //Tarik tambang

    public const string PREF_GAME_11 = "randombanget";

	public const string PREF_QUEST = "metalgaruru"; // daily quest

	public const string PREF_ACC_HAT = "lufffff";
	public const string PREF_ACC_GLASS = "gerloo";
	public const string PREF_ACC_NEKLACE = "lpopoe";
	public const string PREF_ACC_AURA = "spiekz";

	public const string PREF_MASCOT = "pokepoke";

	public const string PREF_ID_SET_MASCOT = "zlight";
	public const string PREF_ID_SET_HAT = "klepon";
	public const string PREF_ID_SET_GLASS = "mogenta";
	public const string PREF_ID_SET_NEKLACE = "latios";
	public const string PREF_ID_SET_AURA = "latias";

	public const int MAX_GAME = 11;

	private const int DEF_LEVEL_STEP = 3;
	private const int SPEED_LEVEL_STEP = 3;
	private const int MAX_SPEED_LEVEL_STEP = 3;
	private const int MAX_LEVEL_STEP = 5;

    [SerializeField]
    private Sprite[] icoTitle;
    [SerializeField]
    private GameData[] gamedatas;

    [SerializeField]
    private DifficultyData[] difficultyDatas;

    private string[] dataJudul = new string[]{
                                "Balap Karung",
                                "Perang Bantal",
                                "Tarik Tambang",
                                "Balap Bakiak",
                                "Makan Krupuk",
		                        "Paku Botol",
		                        "Gigit Koin",
		                        "Panjat Pinang"};

    private string[] dataTutor = new string[]{
            "Hindari pemain lain,/jangan sampai tertabrak./Tekan kiri atau kanan/untuk bergeser.",
            "Pukul pemain lawan sebanyak /angka diatas pemain./Jangan sampai lebih",
            "Tebak hasil pertandingan/berdasarkan berat pemain./Gendut(3), sedang(2), kecil(1)",
            "Sesuaikan langkah kaki /dengan node./Jangan sampai salah langkah",
            "Bantu juri menangkap /peserta yang melakukan /kecurangan dalam lomba /makan krupuk",
            "Masukkan paku kedalam /botol. /Usahakan tepat ditengah/",
            "Tekan tombol gigit untuk/ambil koin./Jangan ambil ketika/mulut penuh oli",
            "Tekan GO atau BREAK/berulang kali sesuai/dengan intruksi yang muncul"
        };

    /// <summary>
    /// CalculateScore reads one row per currentLevel. Element 0 picks the direction: 0 means lower
    /// scores rank higher, and any other value means higher scores rank higher. Elements 1 to 6 are
    /// thresholds checked in order.
    /// </summary>
    public static float[][] ScoreModel = new float[][]{
		                                    new float[]{0, 999, 48, 46, 44, 43.2f, 42.5f},  // 1
		                                    new float[]{0, 999, 16, 14, 13, 12, 11},  // 10
		                                    new float[]{0, 999, 18, 17, 16, 15, 14},      // 2
		                                    new float[]{0, 999, 35, 34, 33, 32, 31},  // 3
		                                    new float[]{0, 999, 10, 9, 8, 7, 6},        // 4
		                                    new float[]{1, 0, 50, 60, 70, 80, 85},  // 5
		                                    new float[]{1, 0, 50, 60, 65, 70, 75},    // 6
		                                    new float[]{0, 999, 52, 48, 45, 43, 41},          // 7
	};

	/// <summary>
	/// These are inputs for CalculateScore and must be set before it runs. currentLevel must be a
	/// ScoreModel row index from 0 to 7.
	/// </summary>
	public static int currentLevel = 0;
	public static float currentScore = 0;

	[SerializeField]
	private float[] timerSpeedLevel;



	
	public static ApplicationData _instance;

	public static ApplicationData instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ApplicationData>();
				if (_instance == null)
				{
					GameObject container = Instantiate(Resources.Load<GameObject>("ApplicationData")) as GameObject;
					_instance = container.GetComponent<ApplicationData>();
				}
				
				DontDestroyOnLoad(_instance.gameObject);   
			}
			return _instance;
		}
	}

	
	/// <summary>
	/// The first instance is kept for the whole session, and the GameObject of any other copy that
	/// wakes later is destroyed.
	/// </summary>
	private void Awake()
	{ 
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			if (this != _instance)
			{
				Destroy(this.gameObject);
			}
		}
	}

    public static Sprite GetTitle(int id)
    {
        return instance.icoTitle[id];
    }

    public static string GetDataJudul(int i)
    {
        return instance.gamedatas[i].gameName;
    }

    public static string GetDataTutor(int i)
    {
        return instance.gamedatas[i].contentTutorial;
    }

    public static Sprite GetIcoTitle(int i)
    {
        return instance.icoTitle[i];
    }

    /// <summary>
    /// The thresholds are walked from index 1, stopping at the first one the score fails, and k
    /// ends as the last passed index minus one. For row 0 (descending) with score 45, 999, 48 and
    /// 46 pass, giving k=2, and then 44 &lt; 45 breaks, so the rank is 2. A score beyond the 999
    /// bound returns 0, and passing all six thresholds returns 5.
    /// </summary>
    public static int CalculateScore()
    {
        float[] f = ScoreModel[currentLevel];

        bool isIncline = (f[0] == 0) ? false : true;

        int k = 0; // rank

        for (int i = 1; i < f.Length; i++)
        {
            if (isIncline)
            {
                if (f[i] > currentScore)
                    break;
            }
            else
            {
                if (f[i] < currentScore)
                    break;
            }


            k = i - 1;
        }

        return k;
    }

    /// <summary>
    /// The rank is saved under "ScoreRank" plus the level number and is overwritten only by a
    /// strictly larger rank. SetScore follows the same rule for floats under "ScoreBest" keys.
    /// </summary>
    public static void SetScoreRank(int level, int rank)
    {
        int recRank = 0;

        if (PlayerPrefs.HasKey("ScoreRank" + level))
        {
            recRank = PlayerPrefs.GetInt("ScoreRank" + level);
            if (recRank < rank)
                PlayerPrefs.SetInt("ScoreRank" + level, rank);
        }
        else
        {
            PlayerPrefs.SetInt("ScoreRank" + level, rank);
        }
    }

    public static void SetScore(int level, float score)
    {
        float recScore = 0;

        if (PlayerPrefs.HasKey("ScoreBest" + level))
        {
            recScore = PlayerPrefs.GetFloat("ScoreBest" + level);
            if (recScore < score)
                PlayerPrefs.SetFloat("ScoreBest" + level, score);
        }
        else
        {
            PlayerPrefs.SetFloat("ScoreBest" + level, score);
        }
    }

    /// <summary>
    /// This counts levels 0 to 15 whose saved rank is at least the given rank. Levels with no saved
    /// key are skipped.
    /// </summary>
    public static int GetRankCount(int rank)
    {
        int totalScore = 0;

        for (int i = 0; i < 16; i++)
        {
            if (PlayerPrefs.HasKey("ScoreRank" + i))
            {
                int rec = PlayerPrefs.GetInt("ScoreRank" + i);

                if (rec >= rank)
                    totalScore++;
            }
        }

        return totalScore;
    }

    public static DifficultyData GetDifficultyData(int levelId)
    {
        return instance.difficultyDatas[levelId];
    }

    /// <summary>
    /// The level index is the level count minus its timer step. A count of 20 gives step 2 (20/9),
    /// so it reads index 18, and levels must have that many entries.
    /// </summary>
    public static List<float> GetDifficultyData(int levelId, int currentLevel)
    {
        int levelIndex = currentLevel - GetTimerLevel(currentLevel);
        return instance.difficultyDatas[levelId].levels[levelIndex].data;
    }

    /// <summary>
    /// Counts 0 to 2 read entry 0, and counts 3 to 5 read entry 1. The index is not clamped, so
    /// timerSpeedLevel must cover the highest count passed in.
    /// </summary>
    public static float GetTimerTime(int levelCount)
    {
        return instance.timerSpeedLevel[levelCount / SPEED_LEVEL_STEP];
    }

    /// <summary>
    /// The result rises by one every nine levels and is capped at MAX_SPEED_LEVEL_STEP: 8 gives 0,
    /// 9 gives 1, and 40 gives 4 capped to 3.
    /// </summary>
    public static int GetTimerLevel(int levelCount)
    {
        int timerLevel = levelCount / 9;
        if (timerLevel > MAX_SPEED_LEVEL_STEP)
            timerLevel = MAX_SPEED_LEVEL_STEP;

        return timerLevel;
    }

    /// <summary>
    /// For level 12, 12/3 - 1 = 3. For level 30, 10 - 3 = 7, which reaches MAX_LEVEL_STEP and
    /// becomes 4.
    /// </summary>
    public static int GetRankLevel(int level)
    {
        int tempLevel = level / DEF_LEVEL_STEP - GetTimerLevel(level);
        if (tempLevel >= MAX_LEVEL_STEP)
            tempLevel = 4;

        print("templevel :" + tempLevel);
        return tempLevel;
    }

    public new string ToString()
    {
        return "hello";
    }

    public void ConsumeData(string serialized)
    {
        string[] splitted = serialized.Split(',');

        string pack = splitted[0];
    }

    public static GameObject GetObjectAnimateTutorial(int id)
    {
        return instance.gamedatas[id].tutorAnim;
    }
}


/// <summary>
/// Its index in gamedatas is the id passed to GetDataJudul, GetDataTutor and
/// GetObjectAnimateTutorial.
/// </summary>
[Serializable]
public class GameData
{
    public GameName idGame;
    public string gameName;
    [Multiline]
    public string contentTutorial;
    public GameObject tutorAnim;
}

[Serializable]
public class DifficultyData
{
    public GameName idGame;
    [Multiline]
    public string description;
    public List<DataLevel> levels;
}

[Serializable]
public class DataLevel
{
    public List<float> data;
}
