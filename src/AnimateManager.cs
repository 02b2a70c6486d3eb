/*
 * Builds and starts DOTween tweens for this object from a serialized list of AnimasiControl
 * entries, each moving, scaling, rotating or fading it either toward a value or as a punch.
 * PlayTweens runs from Start when autoPlay is set, and starts every entry at once after the shared
 * delay. The entry with the longest duration keeps its tween in _longestTween, so completion
 * callbacks fire when the whole group has finished. onComplete must be assigned before PlayTweens
 * runs, while SetOnComplete needs PlayTweens to have run already.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AnimateManager : MonoBehaviour {

	public delegate void Completed();

	Tweener _longestTween;

	public Tweener GetTweenLongest(){
		return _longestTween;
	}

	public Completed onComplete;

	[SerializeField]
	public AnimasiControl[] animasiControls;
	public float delay;
	public bool AutoKill;
	public bool autoPlay = true;

	void Start(){
		if(autoPlay){
			PlayTweens();
		}
	}

	public void ReBackTweens(){
		print("here");
		// Reverses only the tweens that target this transform; fades target the material, so they
		// are left alone.
		DOTween.PlayBackwards(transform);
	}

	public void PlayTweens(){
		int index = 0;
		float longest = 0;

		// The <= test lets the last of several equal durations win: durations 1, 2, 2 pick index
		// 2.
		for(int i = 0 ; i < animasiControls.Length ; i++){
			if(longest <= animasiControls[i].duration){
				index = i;
				longest = animasiControls[i].duration;
			}
		}

		for(int i = 0 ; i < animasiControls.Length ; i++){
			Tweener t = null;
			float duration = animasiControls[i].duration;
			if(!animasiControls[i].isPunch){
				AnimateTipe tipe = animasiControls[i].tipe;
				Vector3 animateValue = animasiControls[i].animateValue;
				switch(tipe)
				{
				case AnimateTipe.move : 
					if(animasiControls[i].isValueAsAddition){
						animateValue += transform.position;
					}
					animateValue.z = this.transform.GetPositionZ();
					
					t = transform.DOMove(animateValue,duration);
					break;
				case AnimateTipe.scale : 
					// Addition mode treats animateValue as an offset: (0.5,0.5,0) on a scale of
					// (1,1,1) grows it to (1.5,1.5,1).
					if(animasiControls[i].isValueAsAddition){
						animateValue += transform.localScale;
					}
					
					t = transform.DOScale(animateValue, duration);
					break;
				case AnimateTipe.rotate : 
					if(animasiControls[i].isValueAsAddition){
						animateValue += transform.rotation.eulerAngles;
					}
					
					t = transform.DORotate(animateValue, duration,true);
					break;
				case AnimateTipe.fade : 
					// Only animateValue.x is used, as the target alpha.
					t = this.gameObject.renderer.material.DOFade(animateValue.x,duration);
					break;
					
				default : 
					t = transform.DOMove(animateValue,duration);
					break;
					
					
				}
				if(animasiControls[i].isReverse){
					// From turns the tween around, so it starts at the computed value and ends at
					// the current state.
					t.From();
				}
				
			}
			else{
				// Punch tweens ignore isReverse and isValueAsAddition; here animateValue sets the
				// punch strength.
				AnimateTipe tipe = animasiControls[i].tipe;
				Vector3 animateValue = animasiControls[i].animateValue;

				switch(tipe)
				{
				case AnimateTipe.move : 
					animateValue.z = this.transform.GetPositionZ();
					t = transform.DOPunchPosition(animateValue,duration);
					break;
				case AnimateTipe.scale : 
					t = transform.DOPunchScale(animateValue, duration);
					break;
				case AnimateTipe.rotate : 
					t = transform.DOPunchRotation(animateValue, duration);
					break;
				case AnimateTipe.fade : 
					t = this.gameObject.renderer.material.DOFade(animateValue.x,duration);
					break;
					
				default : 
					t = transform.DOMove(animateValue,duration);
					break;
					
					
				}
			}
			
			t.SetDelay (delay);
			t.SetEase (animasiControls[i].ease);
			if(i == index){
				_longestTween = t;
				if(onComplete != null){
					t.OnComplete(() => {onComplete.Invoke();});
				}
				
			}
		}
	}

	public void SetOnComplete(Action action){
		_longestTween.OnComplete(() => { action.Invoke();});
	}
}

[System.Serializable]
public class AnimasiControl{
	[SerializeField]
	public AnimateTipe tipe;
	[SerializeField]
	public Vector3 animateValue;
	[SerializeField]
	public bool isPunch;
	[SerializeField]
	public bool isReverse;
	[SerializeField]
	public bool isValueAsAddition;
	[SerializeField]
	public Ease ease;
	[SerializeField]
	public float duration = 1;
}
