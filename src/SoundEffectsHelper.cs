/*
 * Central player for one-shot game sound effects, kept as a single instance that persists across
 * scene loads. Callers go through instance, which finds an existing object or instantiates the
 * "SoundEffectsHelper" prefab from Resources. Each MakeXSound method passes its clip and a fixed
 * volume to MakeSound, which plays nothing when the clip is unassigned or GameStateManager.Sound
 * is off.
 */
using UnityEngine;

using Utility;

public class SoundEffectsHelper : MonoBehaviour 
{
	public AudioClip correctSound;
	public AudioClip wrongSound;
	public AudioClip buttonSound;
	public AudioClip winSound;
	public AudioClip loseSound;
	public AudioClip scoreSound;
	public AudioClip failSound;
	public AudioClip transSound;
	public AudioClip gameOverSound;

	public AudioClip draculaBiteGirlSound;
	public AudioClip draculaBiteChairSound;

	public AudioClip vampireFallSound;

	public AudioClip zombieTopSound;

	public AudioClip gradeSound;

	public AudioClip wolfSound;

	public AudioClip cloudSwipeSound;
	public AudioClip chopSound;
	public AudioClip frankyWinSound;

	private static SoundEffectsHelper _instance = null;
	public static SoundEffectsHelper instance {
		get {
			// Lazy lookup: a copy already in the scene is preferred, the Resources prefab is the
			// fallback, and either one is marked to survive scene loads.
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<SoundEffectsHelper> ();
				if (_instance == null) {
					GameObject go = Instantiate (Resources.Load ("SoundEffectsHelper")) as GameObject;
					_instance = go.GetComponent<SoundEffectsHelper> ();

				}
				DontDestroyOnLoad (_instance.gameObject);
			}

			return _instance;
		}
	}
	void Awake () {
		// A second copy that appears in a later scene destroys its whole GameObject, so the first
		// instance is kept.
		if (_instance != null && _instance != this) {
			Destroy (this.gameObject);
			return;
		} 

		_instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () 
	{



	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void MakeSound(AudioClip originalClip,float volume)
	{
		
		if (originalClip != null && GameStateManager.Sound) {
			// PlayClipAtPoint plays the clip on a temporary AudioSource at the world origin, so
			// overlapping effects do not cut each other off.
			AudioSource.PlayClipAtPoint (originalClip, Vector3.zero, volume);
		}
	}


	public void StopSound()
	{
		// Pauses only this object's own AudioSource; effects started through MakeSound play on
		// separate sources.
		this.audio.Pause ();
	}

	public void MakeWinSound()
	{
		// Win and result sounds pass volume 2, while the character and button sounds pass 1.
		MakeSound(winSound,2f);
	}

	public void MakeGameOverSound()
	{
		MakeSound(gameOverSound,2f);
	}

	public void MakeGradeSound()
	{
		MakeSound(gradeSound,2f);
	}

	public void MakeTransSound()
	{
		MakeSound(transSound,2f);
	}
	
	public void MakeLoseSound()
	{
		MakeSound(loseSound,2f);
	}

	public void MakeScoreSound()
	{
		MakeSound(scoreSound,2f);
	}

	public void MakeFailSound()
	{
		MakeSound(failSound,2f);
	}
	
	public void MakeCorrectSound()
	{
		MakeSound(correctSound,2f);
	}
	
	public void MakeWrongSound()
	{
		MakeSound(wrongSound,1f);
	}

	public void MakeButtonSound()
	{
		MakeSound(buttonSound,1f);
	}

	public void MakeZombieTopSound(){
		MakeSound(zombieTopSound,1f);
	}

	public void MakeDraculaChairSound(){
		MakeSound(draculaBiteChairSound,1f);
	}
	public void MakeDraculaGirlSound(){
		MakeSound(draculaBiteGirlSound,1f);
	}

	public void MakeVampireFallSound(){
		MakeSound(vampireFallSound,1f);
	}

	public void MakeChopSound(){
		MakeSound(chopSound,1f);
	}

	public void MakeWolfSound(){
		MakeSound(wolfSound,1f);
	}

	public void MakeCloudSwipeSound(){
		MakeSound(cloudSwipeSound,1f);
	}

	public void MakeFrankyWinSound(){
		MakeSound(frankyWinSound,1f);
	}

}
