/*
 * Shows a stretched white placeholder sprite loaded from the Resources asset "DummyWhite", and
 * also runs in edit mode. Its pivot comes from Anchor, and every Update rescales the object to
 * Size divided by 10, so a Size of (10,10) gives scale 1.
 */
using UnityEngine;


namespace Utility{
	[RequireComponent(typeof(SpriteRenderer))]
	[ExecuteInEditMode]
	public class FakeDummy : MonoBehaviour {

		const float constPPT = 10f;

		public Vector2 Size = new Vector2(10, 10); 
		public Vector2 Anchor;
		SpriteRenderer sr;
		// Use this for initialization
		void Start () {
			Texture2D tx = Resources.Load<Texture2D>("DummyWhite");
			sr = GetComponent<SpriteRenderer>();
			sr.sprite = Sprite.Create(tx,tx.GetRect(),new Vector2(Anchor.x,Anchor.y));
		}

		void Update () {
			SetSize();
		}

		public void SetSize(){
			transform.localScale = new Vector3(GetValue(Size.x),GetValue(Size.y),1f);
		}

		[ContextMenu("DeleteAndReset")]
		public void DeleteAndReset(){
			transform.localScale = Vector3.one;
			// Restores unit scale first, then removes only this component.
			DestroyImmediate(this);
		}

		[ContextMenu("SetAnchor")]
		public void SetAnchor(){
			Texture2D tx = Resources.Load<Texture2D>("DummyWhite");
			sr.sprite = Sprite.Create(tx,tx.GetRect(),new Vector2(Anchor.x,Anchor.y));
		}

		float GetValue(float val){
			return (val/constPPT);
		}
	}
}
