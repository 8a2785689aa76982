/*
 * A paint splat. On Start, it stamps its texture onto the shared background splatter texture and
 * destroys itself after 10 s. SetAnimation plays a frame sequence on a child object at 7 frames
 * per second while the child slides down 0.25 units over 5 s. When the slide ends, the child fades
 * out over 3 s and is destroyed 1 s later.
 */
using UnityEngine;
using System.Collections;

public class SplatterEffect : MonoBehaviour {
	public GameObject animationObj;
	public Texture texture;
	Texture[] animation;

	Material animationMat;
	int fps = 7;

	void Start () {
		Appear();
		Invoke ("RemoveCompletely", 10);
	}

	void Appear () {
		BackgroundSplatterTexture.instance.AddSplatter(transform.position, texture);
	}

	void DisableRender () {
		renderer.enabled = false;
	}

	/// <summary>
	/// Tweens this renderer's material alpha from 1 to 0 over 7.5 s through UpdateAlpha, called by
	/// name.
	/// </summary>
	public void Fade () {
		LeanTween.value(gameObject, "UpdateAlpha", 1, 0, 7.5f);
	}

	public void RemoveInstant () {
		Destroy(gameObject);
	}

	void UpdateAlpha (float val) {
		Color temp = renderer.material.color;
		temp.a = val;
		renderer.material.color = temp;
	}

	void RemoveCompletely () {
		Destroy(gameObject);
	}

	public void SetAnimation (Texture[] textures) {
		animation = textures;
		animationMat = animationObj.renderer.material;
		StartCoroutine(Animate());
	}

	IEnumerator Animate () {
		WaitForSeconds waitTime = new WaitForSeconds(1f / fps);
		LeanTween.moveLocalY(animationObj, animationObj.transform.localPosition.y - 0.25f, 5).setEase(LeanTweenType.easeOutQuad).setOnComplete(FadeAnimationObj);
		for (int i = 0; i < animation.Length; i++) {
			animationMat.mainTexture = animation[i];
			yield return waitTime;
		}
	}

	void SetAnimationAlpha (float val) {
		Color temp = animationMat.color;
		temp.a = val;
		animationMat.color = temp;
	}

	void FadeAnimationObj () {
		LeanTween.value(gameObject, "SetAnimationAlpha", 1, 0, 3);
		Invoke ("RemoveAnimationObj", 4);
	}

	void RemoveAnimationObj () {
		Destroy(animationObj);
	}

	void PlaceOnBackground () {
		RemoveCompletely();
	}
}
