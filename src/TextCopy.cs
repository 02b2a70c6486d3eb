using UnityEngine;

[ExecuteInEditMode()]
public class TextCopy : MonoBehaviour {
	
	TextMesh tmChild;
	TextMesh tmParent;
		
	// Use this for initialization
	void Start () {
		tmParent = GetComponent<TextMesh>();
		tmChild  = transform.GetChild(0).GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		if(tmParent != null && tmParent.text != null && tmChild != null)
		{
			tmChild.text = tmParent.text;
		}
	}
	
	//menu
	[ContextMenu("Restart")]
	void Restart()
	{
		Start();
	}
}
