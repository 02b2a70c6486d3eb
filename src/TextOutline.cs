/*
 * Draws an outline behind a TextMesh by keeping a copy of the object as its child. On Start it
 * reuses the first existing child's TextMesh, or it clones itself when there is no child. Each
 * frame it copies the parent's text, alpha and visibility onto the copy and pins the copy at the
 * offset. The context-menu items either rebuild the copy or remove it together with this
 * component.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextOutline : MonoBehaviour {
	
	TextMesh outline;
	TextMesh textMesh;
	public Color color;
	public Vector2 space = new Vector2(0.1f, 0.1f);
	
	// Use this for initialization
	void Start () {
		textMesh = GetComponent<TextMesh>();
		
		if(transform.childCount == 0)
		CloneParent();
		
		else
		{
			outline = transform.GetChild(0).gameObject.GetComponent<TextMesh>();
		}
	}
	
	void CloneParent()
	{
		GameObject g2;
		
		// The clone also carries this component, so it is destroyed at once; otherwise the copy's
		// own Start would clone it again.
		g2 = Instantiate (gameObject) as GameObject;
		DestroyImmediate(g2.GetComponent<TextOutline>());

		g2.name = "outline";
		g2.transform.parent = transform;
		
		g2.transform.localPosition = new Vector3(space.x, space.y, 0.01f);
		outline = g2.GetComponent<TextMesh>();
		outline.color = color;
	}
	
	[ContextMenu("SetOutline")]
	void SetOutline()
	{
		DeleteChild();
		CloneParent();
	}
	
	[ContextMenu("RemoveComponentAndOutline")]
	void RemoveComponentAndOutline()
	{
		DeleteChild();
		DestroyImmediate(this);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(textMesh.text != null && outline != null)
		{
			outline.text  		 = textMesh.text;
			
			// Only the alpha follows the parent, while the RGB keeps the outline's shared material
			// color.
			if(outline.renderer.material.color.a != textMesh.renderer.material.color.a)
			{
				Color tmpColor = outline.renderer.sharedMaterial.color;
				outline.renderer.material.color =  new Color(tmpColor.r, tmpColor.g, tmpColor.b,
				                                             textMesh.renderer.material.color.a);
			}
			outline.renderer.enabled = textMesh.renderer.enabled;
			outline.transform.localPosition = new Vector3(space.x, space.y, 0.01f);
		}
	}
	
	//helper
	void DeleteChild()
	{
		if (transform.childCount == 0) {
			//do nothing
		}
		else{
			while (transform.childCount > 0) {
				Transform _child = transform.GetChild(0);
				DestroyImmediate(_child.gameObject);
			}
		}
	}
	
}
