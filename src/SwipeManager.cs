/*
 * Detects mouse swipes. It records the pointer position at button press and at release, normalizes
 * the difference and raises the matching Signal for up, down, left or right.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour {

	//Mouse input system
	private Vector3 fp;   //First touch position
	private Vector3 lp;   //Last touch position
	public float dragDistance;  //minimum distance for a swipe to be registered

	Vector3 firstPressPos;
	Vector3 secondPressPos;
	Vector3 currentSwipe;
	Vector3 originalPos;

	public Signal objectListenerLeft,objectListenerRight,objectListenerUp,objectListenerDown;


	
	void Start ()
	{

	}
	
	
	void Update (){	
		if(Input.GetMouseButtonDown(0)){
			firstPressPos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,Input.mousePosition.z);
		}
		if(Input.GetMouseButtonUp(0)){
			secondPressPos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,Input.mousePosition.z);

			// A direction fires only when the other normalized component lies strictly between
			// -0.5 and 0.5, which is within 30 degrees of its axis. A drag of (30,100) normalizes
			// to about (0.29,0.96) and counts as up. A 45-degree diagonal fires nothing, and so
			// does a move shorter than dragDistance.
			currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y, secondPressPos.z - firstPressPos.z);
			if(currentSwipe.magnitude < dragDistance){
				return;
			}

			//normalize the 2d vector
			currentSwipe.Normalize();
			
			//swipe up
			
			if(currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f){
				print("UP");
				if(objectListenerUp != null){
					objectListenerUp.Invoke();
				}
			}
			//swipe down
			if(currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f){
				print("Down");
				if(objectListenerDown != null){
					objectListenerDown.Invoke();
				}
			}
			//swipe left
			if(currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f){
				print("Left");
				if(objectListenerLeft != null){
					objectListenerLeft.Invoke();
				}
			}
			//swipe right
			if(currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f){
				print("Right");
				if(objectListenerRight != null){
					objectListenerRight.Invoke();
				}
			}

		}
	}
}
