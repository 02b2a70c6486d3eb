using UnityEngine;

public class TouchController : MonoBehaviour 
{
	Transform selection;  //the game object that is currently being touched
	private Vector3 dist; //how far the touch is rom the transform of the GO
	/// <summary>
	/// keep track of the position of the touch on the screen
	/// </summary>
	public Vector3 screenPoint;

	/// <summary>
	/// +/- value for the drag - to make sure that the rock moves to where its expected to (ie)
	/// the point where the player last click
	/// </summary>
	public Vector3 offset;

	/// <summary>
	/// so the object knows exactly where to go and stay, no floating, and to incorporate the bounce back
	/// when a player click and drags and quick on the object
	/// </summary>
	public Vector3 targetPost; 

	void Start () 
	{
		
	}

	/// <summary>
	/// Method that resets the default position back if the player has bounced it far off the target
	/// </summary>
	public void SetDefaultPos()
	{
		targetPost = transform.position;
	}
	
	void OnMouseDown()
	{
				offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(
				Input.mousePosition.x, Input.mousePosition.y, 
				screenPoint.z)); //capture the offset of the position of the click to the position of the object
		
	}
	
	void OnMouseDrag()
	{
		Vector3 curScreenPoint 	 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 curPosition 	 = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		targetPost = curPosition;

	}
	
	void OnMouseUp()
	{
		targetPost = transform.position;
	}

	void Update()
	{
		if(transform.position.x > targetPost.x + 0.05f)
		{
			transform.Translate(-0.03f, 0, 0);
		}
		else if (transform.position.x < targetPost.x - 0.05f)
		{
			transform.Translate(0.03f, 0, 0);
		}
		
		if (transform.position.y > targetPost.y + 0.05f)
		{
			transform.Translate(0, -0.03f, 0);
		}
		else if (transform.position.y < targetPost.y - 0.05f)
		{
			transform.Translate(0, 0.03f, 0);
		}
	}
}
