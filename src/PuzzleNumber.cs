/*
 * Shows a level number on a puzzle-select button as one, two or three digit sprites that grow in
 * with an elastic tween, then decides from PlayerPrefs whether the lock sprite appears, plays a
 * one-time unlock animation with sound, or is hidden. ShowNumber drives everything;
 * SetSpriteToNumber picks and sizes each digit, and DisableLock runs as a tween callback once the
 * lock has shrunk away.
 */
using UnityEngine;
using System;

[Serializable]
public class PuzzleNumber {

	//number sprites
	public UISprite numberSingle;
	public UISprite number1;
	public UISprite number2;
	public UISprite numberTriple1;
	public UISprite numberTriple2;
	public UISprite numberTriple3;

	//are we locked?
	public UISprite lockSprite;

	/// <summary>
	/// Single-digit numbers use numberSingle, numbers up to 99 use number1 and number2, and
	/// anything higher uses the three triple sprites.
	/// </summary>
	public void ShowNumber(int number){
		// Also hands the level number to the ChooseLevel component on the lock sprite's parent.
		lockSprite.transform.parent.GetComponent<ChooseLevel>().level = number;

		if(number < 10){ //single digit
			SetSpriteToNumber(numberSingle,number);
			// Each digit starts at zero scale before being activated, so the tween grows it from
			// nothing to full size.
			numberSingle.transform.localScale = Vector3.zero;
			numberSingle.gameObject.SetActive(true);
			number1.gameObject.SetActive(false);
			number2.gameObject.SetActive(false);
			// The triple-digit sprites are optional here and are only hidden when they are
			// assigned.
			if(numberTriple1 != null){
				numberTriple1.gameObject.SetActive(false);
				numberTriple2.gameObject.SetActive(false);
				numberTriple3.gameObject.SetActive(false);
			}
			//run inbetween
			LeanTween.scale(numberSingle.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
		}else if(number <= 99){ //normal double digit
			// For example, 47 puts 4 in number1 (47/10) and 7 in number2 (47%10).
			SetSpriteToNumber(number1,number/10);
			SetSpriteToNumber(number2,number%10);
			number1.transform.localScale = Vector3.zero;
			number2.transform.localScale = Vector3.zero;
			if(numberSingle != null){
				numberSingle.gameObject.SetActive(false);
			}
			number1.gameObject.SetActive(true);
			number2.gameObject.SetActive(true);
			if(numberTriple1 != null){
				numberTriple1.gameObject.SetActive(false);
				numberTriple2.gameObject.SetActive(false);
				numberTriple3.gameObject.SetActive(false);
			}
			//run inbetween
			LeanTween.scale(number1.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.scale(number2.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
		}else{ //triple digit
			SetSpriteToNumber(numberTriple1,1);
			SetSpriteToNumber(numberTriple2,0);
			SetSpriteToNumber(numberTriple3,0);
			numberTriple1.transform.localScale = Vector3.zero;
			numberTriple2.transform.localScale = Vector3.zero;
			numberTriple3.transform.localScale = Vector3.zero;
			if(numberSingle != null){
				numberSingle.gameObject.SetActive(false);
			}
			number1.gameObject.SetActive(false);
			number2.gameObject.SetActive(false);
			numberTriple1.gameObject.SetActive(true);
			numberTriple2.gameObject.SetActive(true);
			numberTriple3.gameObject.SetActive(true);
			//run inbetween
			LeanTween.scale(numberTriple1.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.scale(numberTriple2.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.scale(numberTriple3.gameObject,Vector3.one,0.4f).setEase(LeanTweenType.easeOutElastic);
		}

		//check for unlock status
		if(PlayerPrefs.GetInt("Stage " + number + " Unlocked",1) != 0 && number > 1){
			lockSprite.transform.localScale = Vector3.zero;
			lockSprite.gameObject.SetActive(true);
			LeanTween.scale(lockSprite.gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutElastic);
		}else if(number > 1){ //check whether the unlock tweening sequence has played
			// An Opened value of 1 means the unlock animation has not yet played for this level.
			if(PlayerPrefs.GetInt("Stage " + number + " Opened",1) == 1){
				lockSprite.transform.localScale = Vector3.zero;
				lockSprite.gameObject.SetActive(true);
				LeanTween.scale(lockSprite.gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutElastic);
				// The lock pops in over 0.5 s, then shrinks after a 0.5 s delay and is deactivated
				// when that finishes.
				LeanTween.scale(lockSprite.gameObject,Vector3.zero,0.8f).setEase(LeanTweenType.easeInElastic).setDelay(0.5f).setOnComplete(DisableLock);
				// Setting Opened to 0 makes the animation and sound play only once per level.
				PlayerPrefs.SetInt("Stage " + number + " Opened",0);
				SoundManager.PlayCappedSFX("New Puzzle Level Unlocked","Unlocked",float.MaxValue,float.MaxValue);
			}else if(lockSprite.gameObject.activeSelf){ //hide a lock that is still showing on an unlocked level
				LeanTween.scale(lockSprite.gameObject,Vector3.zero,0.2f).setEase(LeanTweenType.easeInElastic).setOnComplete(DisableLock);
			}
		}else if(number == 1){
			DisableLock();
		}
	}

	private void DisableLock(){
		lockSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Digit sprites are looked up by the name "&lt;digit&gt; text".
	/// </summary>
	private void SetSpriteToNumber(UISprite sprite, int number){
		sprite.spriteName = number + " text";
		// Free aspect lets MakePixelPerfect use the sprite's native size; switching to
		// height-based aspect then keeps that ratio when the height is forced to 65.
		sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		sprite.MakePixelPerfect();
		sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		sprite.height = 65;
	}
}
