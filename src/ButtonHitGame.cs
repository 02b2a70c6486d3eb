/*
 * Invokes PressEvent when a press begins and ends on this 2D collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ButtonHitGame : MonoBehaviour {

    public Signal PressEvent;
	
	void OnMouseUpAsButton()
    {
        PressEvent.Invoke();
	}
}
