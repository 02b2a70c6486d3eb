/*
 * Runs a rotating cross-promotion banner and an optional scrolling list of other games. Start
 * shows the dummyPromotion set in the inspector at once. If nothing has been fetched yet, it also
 * starts GetData, which downloads an index, picks one category at random, parses it and starts one
 * download per icon and per peek image. When every icon download has finished, ShowPromotions
 * switches to the fetched data through isLoadPromotion, rebuilds the list and starts
 * RandomIDTimer, which makes a weighted random pick every waitTimer seconds. The fetched data
 * lives in static fields, so a later instance in another scene shows it without downloading again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using DG.Tweening;
using Reign;

public class PromotionManager : MonoBehaviour
{
	private static PromotionManager _instance;
	/// <summary>
	/// Returns the scene's existing PromotionManager, or adds one to a new GameObject if none
	/// exists, so static callers such as LoadPromotion always get a component that can run
	/// coroutines.
	/// </summary>
	public static PromotionManager Instance {
		get{
			if(_instance == null){
				_instance = FindObjectOfType<PromotionManager>();
				if(_instance == null){
					GameObject promotionManager =  new GameObject("PromotionManager");
					_instance = promotionManager.AddComponent<PromotionManager>();
				}
			}
			return _instance;
		}
	}

	#region [editor] fields
	private string pathAds = "http://promo-host.example/cross/promotion_info.xml";
	/// <summary>
	/// Static so the parsed promotions and their textures outlive this component; Start checks it
	/// to decide whether to download again.
	/// </summary>
	private static CrossPromotion crossPromotion;
	private static PromotionInfo promotionInfo;
	public CrossPromotion dummyPromotion;
	public GameObject contentDataItem;
	public ContentListData contentObject;
	public GameObject promotionList;
	public Sprite moreGamePeek;
	public Sprite moreGameIcon;
	#endregion


	private int idPromote;
	/// <summary>
	/// Counts finished icon downloads, failed ones included; reaching the entry count triggers
	/// ShowPromotions.
	/// </summary>
	private int iconsDone;
	private string pathApps;
	/// <summary>
	/// Seconds each banner stays up before the next random pick.
	/// </summary>
	private int waitTimer = 15;
	[HideInInspector]
	public bool isPrompting = false;
	public GameObject prompPanel;
	/// <summary>
	/// Tells SetContentToList and ClickListItem to read crossPromotion instead of dummyPromotion;
	/// only ShowPromotions sets it.
	/// </summary>
	private static bool isLoadPromotion = false;
	public bool showPromotionList = false ;

	#region [editor] method
	void Start () {
		if (showPromotionList) {
			promotionList.SetActive (true);
		}
		
		if (crossPromotion == null) {
			ShowDummyPromotions ();
			LoadPromotion();
			print("data promo ke load");
		} else {
			ShowPromotions();
		}
	}

	/// <summary>
	/// The coroutine runs on Instance, so this works even when called from another object.
	/// </summary>
	public static void LoadPromotion(){
		print("kepanggil promosi");
		Instance.StartCoroutine (Instance.GetData ());
	}

	void ShowPromotions () {
		isLoadPromotion = true;
		SetContentToList ();
		StartCoroutine (RandomIDTimer ());
	}
	void ShowDummyPromotions () {
		
		SetContentToList ();
		StartCoroutine (RandomDummyTimer());
	}

	private IEnumerator GetData()
	{
		WWW www = new WWW(pathAds);

		while (!www.isDone) 
			yield return null;
		print("text :" + www.text);
		// On a failed request the coroutine ends quietly and the dummy promotions keep rotating.
		if (www.error != null) yield break;

		promotionInfo = PromotionInfo.LoadFromText(www.text);
		// Random.Range with ints excludes the upper bound, so this is always a valid index into
		// files.
		int idCatagories = Random.Range(0, promotionInfo.files.Length);
		www = new WWW(promotionInfo.pathfile(idCatagories));

		while (!www.isDone) 
			yield return null;
		print("text :" + www.text);
		if (www.error != null) yield break;

		crossPromotion = CrossPromotion.LoadFromText(www.text);

		// Create new array
		crossPromotion.PromotionImagesIcon = new Texture[crossPromotion.PromotionDataArray.Length];
		crossPromotion.PromotionImagesPeek = new Texture[crossPromotion.PromotionDataArray.Length];

		// Load Promotion Image
		for (int i = 0; i < crossPromotion.PromotionDataArray.Length; i++) 
		{
			PromotionData promote = crossPromotion.PromotionDataArray[i];
			// The arrays above must exist before these start, since each download writes into slot
			// i when done; downloads run side by side and can finish in any order.
			StartCoroutine (LoadImageIcon (crossPromotion.pathData + promote.imageIcon, i));
			StartCoroutine (LoadImagePeek (crossPromotion.pathData + promote.imagePeek, i));
		}

		print("Path Ads :"+crossPromotion.pathData);
	}
	
	private IEnumerator LoadImageIcon(string path, int i)
	{
		WWW www = new WWW(path);
		
		while (!www.isDone) 
			yield return null;
		
		if(www.error == null)
		{
			crossPromotion.PromotionImagesIcon[i] = www.texture;
		}
		// Only icon downloads are counted, so peek images may still be loading when the real
		// promotions first show; SetImage skips null slots.
		if (++iconsDone == crossPromotion.PromotionDataArray.Length) {
			ShowPromotions ();
		}
	}

	private IEnumerator LoadImagePeek(string path, int i)
	{
		WWW www = new WWW(path);
		
		while (!www.isDone) 
			yield return null;
		
		if(www.error == null)
		{
			crossPromotion.PromotionImagesPeek[i] = www.texture;
		}
	}

	private IEnumerator RandomIDTimer(){
		StopCoroutine (RandomDummyTimer ());
		idPromote = RandomPromotion (crossPromotion.PromotionDataArray);
		SetImage (idPromote);
		yield return new WaitForSeconds (waitTimer);
		 
		// Restarts itself instead of looping, so a new pick happens every waitTimer seconds while
		// the component is active.
		StartCoroutine (RandomIDTimer());
	}
	private IEnumerator RandomDummyTimer(){
		idPromote = RandomPromotion (dummyPromotion.PromotionDataArray);
		SetDummyImage (idPromote);
		yield return new WaitForSeconds (waitTimer);
		// Once GetData has parsed real data, the dummy rotation stops at its next wake-up.
		if (crossPromotion == null) {
			StartCoroutine (RandomDummyTimer());
		}
	}

	/// <summary>
	/// Returns -1 one time in three (Random.Range(0, 3) yields 0, 1 or 2), which stands for the
	/// More Games banner; otherwise picks an index among entries with enableAndroid, weighted by
	/// value.
	/// </summary>
	private int RandomPromotion(PromotionData[] promotionDataArray){
		int MaxRandom = 0;
		List<int> validPromotionArray = new List<int>();
		List<int> validPromotionArrayValue = new List<int>();

		if (Random.Range (0, 3) == 0) {
			return -1;
		}
		for(int i = 0; i < promotionDataArray.Length; i++)
		{
			PromotionData promote = promotionDataArray[i];
			if(promote.enableAndroid)
			{
				validPromotionArray.Add(i);
				validPromotionArrayValue.Add(promote.value);
				MaxRandom += promote.value;
			}
		}
		// Example: enabled values 5, 3 and 2 give MaxRandom 10; random 7 becomes 2 after the first
		// entry and -1 after the second, so the second enabled entry is chosen, while random 0
		// picks the first.
		int random = Random.Range(0, MaxRandom);
		int setIDPromotion = 0;
		for(int i = 0; i < validPromotionArray.Count; i++)
		{
			if((random = random - validPromotionArrayValue[i]) <= 0)
			{
				setIDPromotion = i;
				break;
			}
		}
		// An entry named like the running game is redrawn by calling the method again, so the game
		// does not promote itself.
		if(promotionDataArray[validPromotionArray[setIDPromotion]].name == GameStateManager.ManifestData.gameName){
			print(":oi oi:");
			return RandomPromotion(promotionDataArray);
		}
		// Maps the position in the enabled list back to an index into the full array.
		return validPromotionArray[setIDPromotion];
	}

	/// <summary>
	/// Shows the built-in More Games peek and banner, used when the pick is -1.
	/// </summary>
	private void SetMoreGameImage(){
		Texture2D T = moreGamePeek.texture;
		// The peek sprite's pivot is its top-left corner; the banner sprite below is centred.
		transform.gameObject.transform.FindChild("Canvas").FindChild("peekImage").gameObject.GetComponent<Image>().sprite = Sprite.Create(T,new Rect(0f,0f,T.width,T.height),new Vector2(0f,1f));
		
		Texture2D T2 = moreGameIcon.texture;
		transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("text").gameObject.GetComponent<TextMesh>().text =  "More Games";
		transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("bannerImage").gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(T2,new Rect(0f,0f,T2.width,T2.height),new Vector2(0.5f,0.5f));
	}

	/// <summary>
	/// Draws entry idPromote from the fetched data; slots whose download failed or is still running
	/// leave the current image in place.
	/// </summary>
	private void SetImage(int idPromote){
		if (idPromote == -1) {
			SetMoreGameImage();
			return;
		}
		if(crossPromotion.PromotionImagesPeek[idPromote] != null)
		{	
			Texture2D T = crossPromotion.PromotionImagesPeek[idPromote] as Texture2D;
			transform.gameObject.transform.FindChild("Canvas").FindChild("peekImage").gameObject.GetComponent<Image>().sprite = Sprite.Create(T,new Rect(0f,0f,T.width,T.height),new Vector2(0f,1f));
		}
		if(crossPromotion.PromotionImagesIcon[idPromote] != null)
		{
			Texture2D T2 = crossPromotion.PromotionImagesIcon[idPromote] as Texture2D;
			transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("text").gameObject.GetComponent<TextMesh>().text = crossPromotion.PromotionDataArray[idPromote].name;
			transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("bannerImage").gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(T2,new Rect(0f,0f,T2.width,T2.height),new Vector2(0.5f,0.5f));
		}
		// The link left in pathApps is the one PeekClick and TryClick open.
		pathApps = crossPromotion.PromotionDataArray[idPromote].linkWP;
		pathApps = crossPromotion.PromotionDataArray[idPromote].linkAndroid;
	}

	/// <summary>
	/// Same steps as SetImage, but reads dummyPromotion.
	/// </summary>
	private void SetDummyImage(int idPromote){
		if (idPromote == -1) {
			SetMoreGameImage();
			return;
		}
		if(dummyPromotion.PromotionImagesPeek[idPromote] != null)
		{	
			Texture2D T = dummyPromotion.PromotionImagesPeek[idPromote] as Texture2D;
			transform.gameObject.transform.FindChild("Canvas").FindChild("peekImage").gameObject.GetComponent<Image>().sprite = Sprite.Create(T,new Rect(0f,0f,T.width,T.height),new Vector2(0f,1f));
		}
		if(dummyPromotion.PromotionImagesIcon[idPromote] != null)
		{
			Texture2D T2 = dummyPromotion.PromotionImagesIcon[idPromote] as Texture2D;
			transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("text").gameObject.GetComponent<TextMesh>().text = dummyPromotion.PromotionDataArray[idPromote].name;
			transform.gameObject.transform.FindChild("PromptPanel").transform.FindChild("bannerImage").gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(T2,new Rect(0f,0f,T2.width,T2.height),new Vector2(0.5f,0.5f));
		}
		pathApps = dummyPromotion.PromotionDataArray[idPromote].linkAndroid;
		pathApps = dummyPromotion.PromotionDataArray[idPromote].linkAndroid;
	}

	/// <summary>
	/// -1 means the More Games banner is showing, so this loads the GamesBoard scene instead of
	/// opening a link.
	/// </summary>
	public void PeekClick(){
		if (idPromote == -1) {
			GamePlayManager.LoadScene("GamesBoard");
			return;
		}	
		Application.OpenURL(Instance.pathApps);
	}

	[Signal]
	void CancelClick(){
		ExitPromptPromotion(); 
	}
	[Signal]
	void ExitClick(){
		Application.Quit ();
		AnalyticsManager.Instance.googleAnalytics.Dispose ();
	}	
	[Signal]
	void TryClick(){
		if (idPromote == -1) {
			GamePlayManager.LoadScene("GamesBoard");
			return;
		}
		Application.OpenURL (pathApps);
	}

	public void TogglePrompt(){
		// Ignores the toggle while the panel is still moving, so a second press can't start a
		// competing tween.
		if(!DOTween.IsTweening(prompPanel.transform)){
			if(isPrompting)
				ExitPromptPromotion();
			else
				OpenPromptPromotion();
		}
	}

	public void OpenPromptPromotion(){
		isPrompting = true;
		// Slides the panel to world y 0 over half a second; ExitPromptPromotion moves it back to y
		// -8.
		prompPanel.transform.DOMoveY(0,.5f).SetEase(Ease.InCirc);
	}
	public void ExitPromptPromotion(){
		isPrompting = false;
		prompPanel.transform.DOMoveY(-8f,.5f).SetEase(Ease.InOutExpo);
	}
	#endregion

	#region more games method

	/// <summary>
	/// Rebuilds the list from whichever set isLoadPromotion selects; it runs once with the dummy
	/// data and again when the real data is ready.
	/// </summary>
	public void SetContentToList(){
		if(!showPromotionList)return;
		CrossPromotion CrossPromo;
		if (isLoadPromotion) {
			CrossPromo = crossPromotion;
		}
		else
		{
			CrossPromo = dummyPromotion;
		}
		Transform contentObjParent = contentObject.ContentData.transform;
		// Old rows are destroyed first so a rebuild does not stack new rows on top of the previous
		// ones.
		foreach(Transform child in contentObjParent)
		{
			Destroy(child.gameObject);
		}

		contentObject.Header.GetComponent<Text>().text = CrossPromo.title;

		PromotionData[] datas = CrossPromo.PromotionDataArray;
		int totalData = datas.Length;
		// v counts only the rows actually placed, so skipped entries leave no gaps.
		int v = 0;
		for (int i = 0; i < totalData; i++) {
			PromotionData data = datas[i];
			if(data.name == GameStateManager.ManifestData.gameName){
				continue;
			}
			if(!data.enableAndroid){
				continue;
			}
			GameObject tempObj = Instantiate(contentObject.ContentItem)as GameObject;
			tempObj.transform.parent = contentObjParent;
			// Indexed by i, not v, because the texture arrays line up with PromotionDataArray.
			Texture2D T2 = CrossPromo.PromotionImagesIcon[i] as Texture2D;

			try {
				if (T2 != null) tempObj.transform.FindChild("icon").GetComponent<Image>().sprite = Sprite.Create(T2,new Rect(0f,0f,T2.width,T2.height),new Vector2(0.5f,0.5f));
				tempObj.transform.FindChild("title").GetComponent<Text>().text = data.name;
				tempObj.transform.FindChild("description").GetComponent<Text>().text = data.description;

				// Copied on each pass so each button's closure keeps its own index instead of
				// sharing the loop variable.
				int valId = i;

				tempObj.transform.FindChild("download_button").GetComponent<Button>().onClick.AddListener(() =>{
					ClickListItem(valId);
				});
				RectTransform trans = tempObj.GetComponent<RectTransform>();
				trans.SetLocalPositionX(0f);
				trans.localScale = Vector3.one;
				// Rows sit 100 units apart going down: the third placed row is at y -200.
				trans.SetLocalPositionY(-100 * v);
				v ++ ;
			}
			catch (System.NullReferenceException) {
				print("null sesuatu");
				// Logged and rethrown, so a row missing a child still stops the rebuild.
				throw;
			}
		
		}

		RectTransform contentTrans = contentObjParent.GetComponent<RectTransform>();
		// The content is one row taller than the rows placed: with two rows, v is 2 and the height
		// is 300.
		contentTrans.sizeDelta = new Vector2(500f,100 * (v+1));
	}
	/// <summary>
	/// id is an index into the full PromotionDataArray, matching the set SetContentToList used.
	/// </summary>
	public void ClickListItem(int id){
		print("id :"+id);
		string link;
		if(isLoadPromotion){
			link = crossPromotion.PromotionDataArray[id].linkAndroid;
		}
		else
		{
			link = dummyPromotion.PromotionDataArray[id].linkAndroid;
		}
		print("Klik sini");
		Application.OpenURL (link);
	}
	#endregion
}
