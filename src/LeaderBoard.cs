/*
 * Fetches daily, weekly and all-time high-score lists from a web scoreboard, posts new scores to
 * it, and draws the top entries as instantiated text rows. GetNewData starts three coroutines;
 * each downloads one list and hands the JSON to ProsesData, which converts the scores back and
 * stores the list. Show(int) later reads the selected list and rebuilds the rows. App_ID picks one
 * of three boards through MultipleID and is set by ResetShow or SendDataID, so fetches and posts
 * go to the board chosen last. Scores are kept on the server in a transformed form that SendData
 * applies and ProsesData reverses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
using System;
using SimpleJSON;
using System.Text;

public class LeaderBoard : MonoBehaviour {

	public delegate void SendingCallback(bool succes);	
	public delegate void RetrieveCallback(int idRetrieve , bool succes);

    /// <summary>
    /// Rebuilt on every SendData call; only the last posted body is kept.
    /// </summary>
    JSONNode dataSend;

	/// <summary>
	/// Each list is replaced whole by ProsesData and stays null until its first successful fetch;
	/// Show treats null and empty alike as No Result.
	/// </summary>
	public List<DataScore> scoresDaily;
	public List<DataScore> scoresWeekly;
	public List<DataScore> scoresAllTime;
	public List<DataScore> scoresFB;
	
	static List<object> friends = null;
	static Dictionary<string, string> profile = null;
	static List<object> scores = null;
	static Dictionary<string, UnityEngine.Texture>  friendImages = new Dictionary<string, UnityEngine.Texture>();

	string fbName;

	public static LeaderBoard instance;

	public Transform scoreText;
	public Transform scoreTextFB;
	/// <summary>
	/// Rows currently on screen; Show destroys them all before drawing, while CallThis only
	/// appends.
	/// </summary>
	List<Transform> scoreTexts;
	/// <summary>
	/// Board view last drawn (0 daily, 1 weekly, 2 all time, 3 friends); it starts at 0, so Show()
	/// first draws the daily list.
	/// </summary>
	int currentIDShow;

	TextMesh SubHeaderText;
	TextMesh optionText;

	SpriteEx daySprite;
	SpriteEx weekSprite;
	SpriteEx AlltimeSprite;

	SpriteEx easySprite;
	SpriteEx normalSprite;
	SpriteEx hardSprite;

	SendingCallback sendingCallBack;
	SendingCallback retrieveCallBack;
	ScoreTime Time;
	List<object> scoresData;
	/// <summary>
	/// Starts as the first entry of MultipleID and is only ever replaced by another entry of it.
	/// </summary>
	string App_ID = "50";
	string[] MultipleID = new string[]{"50", "51", "52"};
	/// <summary>
	/// When true, scores are flipped against normalizeScore before upload and flipped back on
	/// download, so a lower raw score becomes a larger server value.
	/// </summary>
	bool isLowerScore = true;
	float normalizeScore = 10000f;

	// Use this for initialization
	void Start () {
		// The static reference points to the most recently started instance.
		instance = null;
		instance = this;
		SetCallBack(SendingResult);

        // The button sprites are looked up only in the scene named Leaderboard; elsewhere they
        // stay null, so Show(int) and ResetShow, which set their frames, need this scene.
        if (Application.loadedLevelName == "Leaderboard")
        {
            optionText = GameObject.Find("btn_option").GetComponentInChildren<TextMesh>();

            daySprite = GameObject.Find("btn_day").GetComponent<SpriteEx>();
            weekSprite = GameObject.Find("btn_week").GetComponent<SpriteEx>();
            AlltimeSprite = GameObject.Find("btn_all").GetComponent<SpriteEx>();

            easySprite = GameObject.Find("btn_easy").GetComponent<SpriteEx>();
            normalSprite = GameObject.Find("btn_normal").GetComponent<SpriteEx>();
            hardSprite = GameObject.Find("btn_hard").GetComponent<SpriteEx>();


            // Frame 1 marks the selected button, matching the default easy board and daily view.
            easySprite.SetFrame(1);
            daySprite.SetFrame(1);
            Show();
        }
	}

	void Update()
	{

	}

	/// <summary>
	/// Starts a fresh fetch of all three lists and schedules Call one second later; that redraw
	/// shows whatever the coroutines have stored by then, which is earlier data or No Result if a
	/// download is still pending. It must run before Show(int) or CallThis, which use scoreTexts
	/// and SubHeaderText set here.
	/// </summary>
	public void Show()
	{
		scoreTexts = new List<Transform>();
		SubHeaderText = GameObject.Find("text_subtitle").GetComponent<TextMesh>();
		SubHeaderText.text="DAILY";
		
		GetNewData();
		TextMesh header = GetComponentInChildren<TextMesh>();
		header.text ="getting data";
		
		Invoke("Call",1);
		print("Okeokok");
	
	}

	public void Call()
	{
		Show(currentIDShow);
	}
	/// <summary>
	/// Destroys the previous rows and redraws up to ten entries of the chosen list, top to bottom
	/// from y = 2 in steps of 0.5, so row ten sits at y = -2.5. An idShow outside 0 to 3 leaves the
	/// empty placeholder list and shows No Result.
	/// </summary>
	public void Show(int idShow)
	{
		SetButton();
		currentIDShow =idShow;
		
		TextMesh header = GetComponentInChildren<TextMesh>();	
		float y =2;
		
		if(scoreTexts.Count>0)
		{
			foreach(Transform text in scoreTexts)
			{
				Destroy(text.gameObject);
			}
		}
		scoreTexts = new List<Transform>();
		
		header.text =string.Empty;
		
		List<DataScore> scoresShow = new List<DataScore>();
		
		switch(idShow)
		{
		case 0://daily
			scoresShow = scoresDaily;
			SubHeaderText.text="DAILY";
			daySprite.SetFrame(1);weekSprite.SetFrame(0);AlltimeSprite.SetFrame(0);
			break;
		case 1://Weelky
			scoresShow = scoresWeekly;
			SubHeaderText.text="WEEKLY";
			daySprite.SetFrame(0);weekSprite.SetFrame(1);AlltimeSprite.SetFrame(0);
			break;
		case 2://Alltime
			scoresShow = scoresAllTime;
			SubHeaderText.text="ALL TIME";
			daySprite.SetFrame(0);weekSprite.SetFrame(0);AlltimeSprite.SetFrame(1);
			break;
		// The friends view leaves the period sprites unchanged and uses the scoreTextFB prefab
		// with a profile picture.
		case 3:// Friends
			scoresShow = scoresFB;
			SubHeaderText.text="FRIENDS";
			break;
		}
		
		if(scoresShow!=null)
		{
			if(scoresShow.Count>0)
			{
				int toReach =scoresShow.Count>10?10:scoresShow.Count;
				bool forIgnore = false;
				string fname ;

				// The player is recognised by comparing entry names with this stored name, or with
				// fbName in the friends view.
				fname =  EncryptedPlayerPrefs.GetString("namethunder");

				for( int i=0; i < toReach;i++)
				{
					DataScore move = scoresShow[i];

					print(move.userName + "____ " + move.score);
					Transform childInstantiate;

					if( idShow != 3 )
						childInstantiate = Instantiate(scoreText)as Transform;
					else {
						childInstantiate = Instantiate(scoreTextFB)as Transform;
						fname = fbName;
						if(move.texture!=null)
						{
							Texture2D texture = move.texture;
							// The sprite covers the whole texture with its pivot at the centre.
							UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
							childInstantiate.FindChild("pp").GetComponent<SpriteRenderer>().sprite = sprite;
						}
					}
						
						
					TextMesh count = childInstantiate.FindChild("count").GetComponent<TextMesh>();
					count.text = "#"+(i+1);
						
					TextMesh name = childInstantiate.FindChild("name").GetComponent<TextMesh>();
					name.text = string.Empty + move.userName;
					// Names longer than 20 characters are cut to their first 20.
					if(name.text.Length>20){
						name.text = name.text.Substring(0,20);
					}
						
					TextMesh score = childInstantiate.FindChild("score").GetComponent<TextMesh>();
					score.text = string.Empty + move.score;

					childInstantiate.position = new Vector3(-2.1f,y,-1);

					scoreTexts.Add(childInstantiate);

					y-=0.5f;


					//TO INDICATE PLAYER
					
					if(move.userName ==fname)
					{
						// Every shown row whose name equals the player's is drawn red with a >
						// marker, and forIgnore then skips the fallback search below.
						forIgnore = true;

						count.color = new Color (1f,0,0);
						name.color = new Color (1f,0f,0f);
						score.color = new Color (1f,0f,0f);
						
						
						count.text = ">#"+(i+1);
							
					}
						
					
					       
				}
				
				//USER OUT OF PROFILE

				int cReal =0;
				// If the player is not among the shown rows, the whole list is searched and the
				// first match is appended below in black with its real rank; cReal counts from 1,
				// so a player at index 14 shows as >#15 at y = -3 after ten rows.
				if(!forIgnore)
				{
					for (int i =0; i < scoresShow.Count; i++)
					{
						cReal++;
						DataScore move = scoresShow[i];
						if(move.userName ==fname)
						{
							Transform childInstantiate1 = Instantiate(scoreText)as Transform;
							
							TextMesh count1 = childInstantiate1.FindChild("count").GetComponent<TextMesh>();
							count1.text = "#"+cReal;
							
							TextMesh name1 = childInstantiate1.FindChild("name").GetComponent<TextMesh>();
							name1.text = string.Empty + move.userName;
							if(name1.text.Length>20){
								name1.text = name1.text.Substring(0,20);
							}
							
							TextMesh score1 = childInstantiate1.FindChild("score").GetComponent<TextMesh>();
							score1.text = string.Empty + move.score;
							
							childInstantiate1.position = new Vector3(-2.2f,y,-1);

							scoreTexts.Add(childInstantiate1);
							
							y-=0.5f;		
							
							forIgnore = true;	

							count1.color = new Color (0,0,0);
							name1.color = new Color (0,0,0);
							score1.color = new Color (0,0,0);
	
							
							count1.text = ">#"+cReal;	
							break;
						}
					}
				}
				
				
			}else{
				header.text ="No Result";
			}
		}else{
			header.text ="No Result";
		}
	}

	void SetButton()
	{
	}
	
	/// <summary>
	/// Switches the difficulty board; idOption must be 0, 1 or 2 because it indexes MultipleID. It
	/// redraws at once from the lists already held, then again one second later, after the new
	/// fetch has had time to store its lists.
	/// </summary>
	public void ResetShow(int idOption)
	{
		switch(idOption)
		{
		case 0:
			easySprite.SetFrame(1);normalSprite.SetFrame(0);hardSprite.SetFrame(0);
			break;
		case 1:
			easySprite.SetFrame(0);normalSprite.SetFrame(1);hardSprite.SetFrame(0);
			break;
		case 2:
			easySprite.SetFrame(0);normalSprite.SetFrame(0);hardSprite.SetFrame(1);
			break;
		}
		App_ID = MultipleID[idOption];
		
		print("cid :"+ idOption);
		print("id :"+ App_ID);
		
		//CALL METHOD
		GetNewData();
		TextMesh header = GetComponentInChildren<TextMesh>();	
		header.text ="getting data";
		
		Invoke("Call",1);
		print("Okeokok");
		
		Show(currentIDShow);
	}
	
	
	
	/// <summary>
	/// Draws up to ten daily entries without removing existing rows or marking the player, so
	/// calling it after Show keeps both sets of rows; scoreTexts must already exist from Show().
	/// </summary>
	public void CallThis()
	{
		
		
		TextMesh header = GetComponentInChildren<TextMesh>();	
		float y =2;
		
		if(scoresDaily!=null)
		{
			if(scoresDaily.Count>0)
			{
				header.text =string.Empty;
				
				int toReach =scoresDaily.Count>10?10:scoresDaily.Count;
				
				for( int i=0; i < toReach;i++)
				{
					DataScore move = scoresDaily[i];
					
					Transform childInstantiate = Instantiate(scoreText)as Transform;
					
					TextMesh count = childInstantiate.FindChild("count").GetComponent<TextMesh>();
					count.text = "#"+(i+1);
					
					TextMesh name = childInstantiate.FindChild("name").GetComponent<TextMesh>();
					name.text = string.Empty + move.userName;
					
					TextMesh score = childInstantiate.FindChild("score").GetComponent<TextMesh>();
					score.text = string.Empty + move.score;
					
					childInstantiate.position = new Vector3(-2.2f,y,-1);
					
					scoreTexts.Add(childInstantiate);
					
					y-=0.5f;
				}
				
			}else{
				header.text ="No Result";
			}
		}else{
			header.text ="No Result";
		}
			
		
	}

	
	/// <summary>
	/// Start installs SendingResult, which does nothing, so upload results have no effect unless
	/// another callback is set here.
	/// </summary>
	public void SetCallBack(SendingCallback sc)
	{
		sendingCallBack = sc;
	}
	public void SendingResult(bool result)
	{
	}
	
	/// <summary>
	/// Returns 0 to 99; it is appended as a query value to each fetch URL, so consecutive requests
	/// for the same board usually differ.
	/// </summary>
	public int GetRandom()
	{
		return UnityEngine.Random.Range(0,100);
	}

	/// <summary>
	/// id must be 0 to 2; it also changes App_ID for later fetches, not just for this upload.
	/// </summary>
	public void SendDataID(string username, float score, int id)
	{
		this.App_ID = MultipleID[id];
		StartCoroutine(SendData(username, score));
	}

	public IEnumerator SendData(string username,float score)
	{
		
		// Worked example with isLowerScore true: score 250 becomes 10000 - 250 = 9750, then 97500,
		// sent as the string 97500; ProsesData maps 97500 back to 10000 - 9750 = 250.
		if(isLowerScore)
			score = normalizeScore-score;
		
		
		
		score*=10;
		string st_score = score.ToString();
		
		string postScoreURL = "http://scoreboard.example/score/push/" +App_ID;
		dataSend = JSON.Parse("{}");
		dataSend.Add("username", username);
		dataSend.Add("score", st_score);

		string jsonString = dataSend.ToString();
		UTF8Encoding encoding = new UTF8Encoding();
		
		// The body is UTF-8 JSON, and Content-Length is its byte count, not its character count.
		Hashtable postHeader = new Hashtable();
		postHeader.Add("Content-Type", "text/json");
		postHeader.Add("Content-Length", encoding.GetBytes(jsonString).Length.ToString());
		
		
		print ( "jsonString: " + jsonString );
		
		WWW request = new WWW(postScoreURL,encoding.GetBytes(jsonString),postHeader);
		yield return request;
		

		// A failed upload reports false and refreshes the lists; a successful one reports true
		// without refetching.
		if(request.error != null) 
		{
			sendingCallBack.Invoke(false);
			Debug.Log("request error: "+request.error);
			GetNewData();
		}
		else 
		{ 
			sendingCallBack.Invoke(true);
			Debug.Log("request success");
			Debug.Log("returned data"+request.data);
		}
	}
	
	/// <summary>
	/// Each coroutine is stopped by name before it restarts, so repeated calls do not leave two
	/// downloads of the same list running; the three lists arrive independently and in any order.
	/// </summary>
	public void GetNewData()
	{
		StopCoroutine("getDaily");
		StopCoroutine("getWeekly");
		StopCoroutine("getAllTime");
		
		StartCoroutine("getDaily");
		StartCoroutine("getWeekly");
		StartCoroutine("getAllTime");
	}
	
	
	/// <summary>
	/// Downloads the daily list for the App_ID current at the start. On success ProsesData replaces
	/// scoresDaily; on failure the previous list is kept. getWeekly and getAllTime follow the same
	/// pattern.
	/// </summary>
	public IEnumerator getDaily()
	{
		string getScoreDaily = "http://scoreboard.example/score/daily/"+App_ID+"/TRUE?"+GetRandom();
		WWW request = null;
		
		request = new WWW(getScoreDaily);
		yield return request;
		
		
		if(request.error==null)
		{
			
			Debug.Log("Result Daily : "+request.text);	
			ProsesData(request.text,ScoreTime.Daily);
			request.Dispose();
		}
		else
		{
			Debug.Log("Fail Daily");
			request.Dispose();
		}
	}
	
	public IEnumerator getWeekly()
	{
		string getScoreWeekly = "http://scoreboard.example/score/weekly/"+App_ID+"/TRUE?"+GetRandom();
		WWW request = null;
		
			request = new WWW(getScoreWeekly);
		yield return request;
		
		
		if(request.error==null)
		{
			
			Debug.Log("Result weekly : "+request.text);	
			ProsesData(request.text,ScoreTime.Weekly);
			request.Dispose();
		}
		else
		{
			Debug.Log("Fail Weekly");
			request.Dispose();
		}
		
	}
	
	public IEnumerator getAllTime()
	{
		string getScoreAlltime = "http://scoreboard.example/score/alltime/"+App_ID+"/TRUE?"+GetRandom();
		WWW request = null;
		
		request = new WWW(getScoreAlltime);
		yield return request;
		
		
		if(request.error==null)
		{
			
			Debug.Log("Result Alltime : "+request.text);
			ProsesData(request.text,ScoreTime.All_Time);
			request.Dispose();
		}
		else
		{
			Debug.Log("Fail Alltime");
			request.Dispose();
		}
		
		
	}
	
	public IEnumerator getFriendScore()
	{
		yield return null;
	}

	/// <summary>
	/// Expects a dictionary with a score key and converts that value to an int; any other object
	/// type throws on the cast.
	/// </summary>
	int getScoreFromEntry(object obj)
	{
		Dictionary<string,object> dict = (Dictionary<string, object> )obj;
		return Convert.ToInt32(dict["score"]);
	}
	public enum ScoreTime { Daily  , Weekly , All_Time}

	/// <summary>
	/// Fetches only when at least one of the three lists has never been stored; otherwise it does
	/// nothing.
	/// </summary>
	public void GetData()
	{
		if(scoresDaily ==null || scoresWeekly == null || scoresAllTime == null)
		{
			GetNewData();
			return;
		}
	}

	/// <summary>
	/// A response whose status is not true leaves every list unchanged. Entries keep server order,
	/// and each score is divided by 10 and, when isLowerScore is set, subtracted from
	/// normalizeScore.
	/// </summary>
	public void ProsesData(string text ,ScoreTime sTime )
	{
		JSONNode node = JSONNode.Parse(text);
		List<DataScore> lisData = new List<DataScore>();
		if(node["status"].AsBool == true)
		{
			
			JSONArray data = node["data"].AsArray;
			
			Debug.Log(node.Count +"long");
			for(int i =0;i<data.Count ;i++)
			{
				JSONNode dat = data[i];
				lisData.Add(new DataScore ()
				            {userName = dat["username"].Value , 
					timestamp =dat["timestamp"].Value , 
					score = isLowerScore ? normalizeScore - dat["score"].AsInt / 10f: dat["score"].AsInt / 10f
				});





				Debug.Log("data each :"+dat.ToString());
			}

			// The finished list replaces the one for sTime as a whole, so Show never reads a
			// half-built list.
			switch(sTime)
			{
				case ScoreTime.All_Time:
					scoresAllTime = lisData;
				break;
				case ScoreTime.Weekly:
					scoresWeekly = lisData;
				break;
				case ScoreTime.Daily:
					scoresDaily = lisData;
				break;
				default:
					scoresDaily = lisData;
				break;
			}
		}else{
			Debug.Log("Fail To Proses Data");
		}
	}
}
