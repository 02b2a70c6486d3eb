/*
 * Plays the ready or go clip on the required AudioSource by swapping its clip first; both player
 * methods are private.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SFXScript : MonoBehaviour {
	[SerializeField]
	private AudioClip readyFX;
	[SerializeField]
	private AudioClip goFX;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void PlayReady(){
		audio.clip = readyFX;
		audio.Play ();
	}
	void PlayGo(){
		audio.clip = goFX;
		audio.Play ();
	}

}
