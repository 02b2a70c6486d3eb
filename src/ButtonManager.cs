/*
 * Handles clicks on a button object. A click is ignored while its AnimateManager's longest tween
 * is still active, and only the Unlock type is acted on, by calling
 * MainMenu.instance.UnlockButton. MBresetCallback clears all PlayerPrefs on a positive message-box
 * result.
 */
using UnityEngine;
using DG.Tweening;
using Reign;
public class ButtonManager : MonoBehaviour {
	public enum ButtonName
	{
		PlayTitleScreen,PlayIntroGame,Retry,Option,Help,Share,Reset,BackGameOver,
		BackMenu,BackOption,Sound,Music,Lead,Rate,
		Unlock,
	}
	public ButtonName buttonTipe;
	void OnMouseUpAsButton()
	{
		AnimateManager anim = GetComponent<AnimateManager>();
		if (anim!=null)		{if(anim.GetTweenLongest().IsActive()){return;}		}
		switch(buttonTipe)
		{
			case ButtonName.Unlock:						MainMenu.instance.UnlockButton();				break;
		}
	}
	private void MBresetCallback( MessageBoxResult result )
	{
		switch( result )
		{
		case MessageBoxResult.Positive: 	PlayerPrefs.DeleteAll();					break;
		case MessageBoxResult.Negative: 																break;
		}
	}
}
