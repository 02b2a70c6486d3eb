/*
 * Turns a sprite into a pressable button. A press plays a click sound when GameStateManager.Sound
 * allows it, swaps to the touch sprite and shrinks the object to 90% while held. Awake makes sure
 * a BoxCollider2D exists, adding a trigger one if none is present, and sizes it to the sprite so
 * Unity's mouse events reach the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class ButtonComponent : MonoBehaviour {

	[SerializeField]
	private AudioClip audioClick;

	public Sprite spriteOnTouch,spriteOnMouseUp;

	/// <summary>
	/// Shared by every button, and looked up by name only while it is still unset.
	/// </summary>
	static Camera cam;
	public Vector2 fillManualCollisonRect;


	private SpriteRenderer spriteRender;
	BoxCollider2D b2;

	public static float normMul=0.01f;
	public bool isScaleAble= true;
	public Vector3 initialScale,targetScale;
	float  DURATION = 0.1f;
	void Awake () {
		if (cam == null) {
			cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		}
		spriteRender = GetComponent<SpriteRenderer> ();
		if (GetComponent<BoxCollider2D>() == null) {
			b2 = gameObject.AddComponent(typeof(BoxCollider2D)) as BoxCollider2D;
			b2.isTrigger =true;
		} else {
			b2 = GetComponent<BoxCollider2D>();
		}

		

		SetSize ();
	
		// Captured once in Awake; press and release scale relative to this value.
		initialScale = transform.localScale;
	
		


	}

	void OnMouseDown () {
		if (audioClick != null && GameStateManager.Sound) {
			audio.clip = audioClick;
			audio.Play();
		}
		if (spriteOnTouch != null) {
			spriteRender.sprite = spriteOnTouch; 
		}
		SetSize ();
		if(isScaleAble){
			StartCoroutine(Scale(initialScale, initialScale * 9/10));
		}
	}

	void OnMouseExit () {
		// Both sprite swaps happen only when spriteOnTouch is set.
		if (spriteOnTouch != null) {
			spriteRender.sprite = spriteOnMouseUp;
		}
		
		SetSize ();
		
	}

	void OnMouseEnter () {
		if (spriteOnTouch != null) {
			spriteRender.sprite = spriteOnTouch;
		}
		SetSize ();
	}

	void OnMouseUp () {
		if (spriteOnTouch != null) {
			spriteRender.sprite = spriteOnMouseUp;
		}
		SetSize ();
		if(isScaleAble){
			StartCoroutine(Scale(initialScale* 9/10, initialScale));
		}
	}

	void SetSize(){
		if(fillManualCollisonRect.x == 0){
			// Sprite pixels times normMul give the collider size, so a 200x80 texture rect becomes
			// 2 x 0.8. A nonzero manual x uses the manual rect instead.
			b2.size = new Vector2 (spriteRender.sprite.textureRect.width * normMul, spriteRender.sprite.textureRect.height * normMul);
		}else{
			b2.size = new Vector2 (fillManualCollisonRect.x,fillManualCollisonRect.y);
		}
		
	}

	IEnumerator Scale(Vector3 initialScale, Vector3 targetScale){
		float i = 0;  //0 ends up being the start value for our scale lerp
		while (i<2){
			float fx = Mathf.Lerp(initialScale.x, targetScale.x, i); //calculate a scale X
			float fy = Mathf.Lerp(initialScale.y, targetScale.y, i); //calculate a scale Y
			gameObject.transform.localScale = new Vector3(fx, fy,gameObject.transform.localScale.z);  //apply these scaling values to our object
			yield return null;   //process will stop here and next time it comes here  it will continue right after this point
			// With DURATION 0.1, i reaches 1 after about 0.1 s. Mathf.Lerp clamps values above 1,
			// so the object holds the target scale until the loop ends near 0.2 s.
			i += Time.deltaTime*(1/DURATION); 
		}

	}


	void Update () {
	}
}
