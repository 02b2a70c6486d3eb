/*
 * Background music singleton, plus a simple sprite frame animator. Like the effects helper,
 * SoundManager persists across scenes and loads a "SoundManager" prefab from Resources when none
 * exists. It swaps its AudioSource clip between the intro track and one of the game tracks.
 * Playback starts only when GameStateManager.Music is on; otherwise the clip is set but stays
 * silent.
 */
using UnityEngine;

namespace Utility{
	[RequireComponent(typeof(AudioSource))]
	public class SoundManager : MonoBehaviour
	{
		[SerializeField]
		AudioClip SoundIntro; 
		[SerializeField]
		AudioClip[] SoundGame; 
		SoundStats currentSound;
		GameObject SoundGO;
		
		private static SoundManager _instance = null;
		
		public static SoundManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = GameObject.FindObjectOfType<SoundManager>();
					if(_instance == null)
					{
						GameObject go = Instantiate(Resources.Load("SoundManager")) as GameObject;
						_instance = go.GetComponent<SoundManager>();
					}
					DontDestroyOnLoad(_instance.gameObject);
				}
				
				return _instance;
			}
		}
		
		void Awake()
		{
			if(_instance != null && _instance != this)
			{
				Destroy(this.gameObject);
				return;
			}
			
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		
		
		
		public void ChangeSound(SoundStats ss){
			currentSound = ss;
			switch (currentSound) {
			case SoundStats.SoundMenu:
				gameObject.audio.clip = SoundIntro;
				break;
			case SoundStats.SoundGame:
				// Random.Range with integers excludes the upper bound, so any index from 0 to
				// Length-1 can be picked.
				gameObject.audio.clip = SoundGame [Random.Range (0, SoundGame.Length)];
				break;
				
				
			}
			if(GameStateManager.Music){
				gameObject.audio.Play();
			}
		}
		
		public void ChangeSoundGame(int level){
			currentSound = SoundStats.SoundGame;
			// Levels past the end reuse the last track: level 5 with 3 tracks plays track 2.
			level = level >= SoundGame.Length ? SoundGame.Length-1 : level;
			gameObject.audio.clip = SoundGame [level];
			if(GameStateManager.Music){
				gameObject.audio.Play();
			}
			
		}
	}
	
	
	[System.Serializable]
	[RequireComponent(typeof(SpriteRenderer))]
	public class SpriteEx : MonoBehaviour {
		public bool isPlaying;
		public int currentFrame;
		public System.Collections.Generic.List<Sprite> frames;

		protected float timer;

		public float playSpeed = 1f;

		public bool isReset;
		public bool isStopAndBackToDef;
		public int defFrame;
		public int stopFrame = -1;

		private Sprite currentSprite;

		void Start () {
			
		}

		void Update()
		{
			// One-shot jump back to defFrame, cleared after use.
			if(isReset)
			{
				currentFrame = defFrame;
				isReset = false;
			}
			if (currentFrame == stopFrame) {
				isPlaying = false;
				if(isStopAndBackToDef){
					currentFrame = defFrame;
				}
			}
			timer += Time.deltaTime;
			if (timer >= playSpeed) {
				timer = 0;
				if (isPlaying) {
					

					if (currentFrame == frames.Count - 1) {
						currentFrame = 0;



					} else {
						currentFrame++;
					}
				}


				this.GetComponent<SpriteRenderer> ().sprite = frames [currentFrame];

			}
		}

		public void SetFrame(int id){
			if(id >= frames.Count){
				id = frames.Count - 1;
			}

			currentFrame = id;

			
			this.GetComponent<SpriteRenderer> ().sprite = frames[currentFrame];
			
		}

		public void NextFrame(){
			int nextFrame = currentFrame;
			nextFrame ++;
			if(nextFrame >= frames.Count){
				nextFrame = 0;
			}
			currentFrame = nextFrame;
		}
		public void PrevFrame(){
			int nextFrame = currentFrame;
			nextFrame --;
			if(nextFrame < 0){
				// The steps wrap in both directions: from the last frame NextFrame goes to 0, and
				// from 0 PrevFrame goes to the last frame.
				nextFrame = frames.Count - 1;
			}
			
			currentFrame = nextFrame;
		}
	}
}
