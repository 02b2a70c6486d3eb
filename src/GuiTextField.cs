/*
 * Edits a player name shown in the child TextMesh "text" using the on-screen keyboard. Opening the
 * keyboard tweens the object to toPos through its AnimateManager. Update mirrors the keyboard text
 * each frame, and when the keyboard closes it tweens back to the start position, saves the name
 * under the key Start loaded it from, sets GamePlayManager.RunningSecond and calls
 * MainMenu.instance.PlayAfterInputName. The name is cut to 14 characters every frame.
 */
using UnityEngine;

public class GuiTextField : MonoBehaviour {
	
	
	private TextMesh textField;
	public string text = "name?";
	
	private string stringToEdit;
	private Vector2 defPos;
	public Vector2 toPos;
	
	private TouchScreenKeyboard keyboard;
	
	private bool isShowing;
	// Use this for initialization
	void Start () {
		if(EncryptedPlayerPrefs.HasKey("namethunder"))
			text = EncryptedPlayerPrefs.GetString("namethunder");
		
		defPos = transform.position;
		
		textField = transform.Find("text").GetComponent<TextMesh>();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(keyboard != null)
		{
			
			if(keyboard.done)
			{
				text = keyboard.text;
				
					
			}
			if(keyboard.active)
			{
				text = keyboard.text;
				isShowing = true;
			}else{
				// isShowing makes this close handling run once per keyboard session, on the first
				// frame after active turns false.
				if(isShowing){
					isShowing = false;
					AnimateManager amc = GetComponent<AnimateManager>();
					amc.animasiControls[0].animateValue.x = defPos.x;
					amc.animasiControls[0].animateValue.y = defPos.y;
					amc.PlayTweens();
					EncryptedPlayerPrefs.SetString("namethunder", text);
					
					GamePlayManager.RunningSecond = true;
					
					MainMenu.instance.PlayAfterInputName();
					keyboard = null;
				}
			}
			
		}
		
		if(text.Length > 14)
			text = text.Substring(0,14);
		
		textField.text = text;
		
	}
	
	void OnGUI() {
		    
	}
	
	void OnMouseDown(){
		if(!TouchScreenKeyboard.visible)
		{
			keyboard = TouchScreenKeyboard.Open (text);
			AnimateManager amc = GetComponent<AnimateManager>();
			amc.animasiControls[0].animateValue.x = toPos.x;
			amc.animasiControls[0].animateValue.y = toPos.y;
			amc.PlayTweens();
		}else{
			
		}
		
	}
	
	public void CallTextField(){
		if(!TouchScreenKeyboard.visible)
		{
			keyboard = TouchScreenKeyboard.Open (text);
			AnimateManager amc = GetComponent<AnimateManager>();
			amc.animasiControls[0].animateValue.x = toPos.x;
			amc.animasiControls[0].animateValue.y = toPos.y;
			amc.PlayTweens();
		}else{
			
		}
		
		GamePlayManager.RunningSecond = true;
	}
}
