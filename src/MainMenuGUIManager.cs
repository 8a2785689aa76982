/*
 * Drives main-menu navigation. A singleton holds the current menu and a stack of menus left behind
 * it. ShowMenuComplete closes the current menu and opens the next one, each using a Transition
 * chosen by the menu before it or the menu after it. A transitioning flag blocks further
 * navigation until FinishOpen clears it, which Menu calls when an open tween completes or an
 * instant fade or move ends. Escape and BackMenu pop the stack, or show the quit container when
 * the stack is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuGUIManager : MonoBehaviour {
	public static MainMenuGUIManager instance;
	
	public Menu[] menus;
	
	public GameObject quitContainer;
	
	/// <summary>
	/// The top entry is the menu the current one was reached from; its type picks the transitions
	/// used in the next open or close.
	/// </summary>
	private Stack<Menu> previousMenus;
	private Menu curMenu;
	
	private bool transitioning;
	
	private void Awake () {
		instance = this;
		
		Init();
	}
	
	/// <summary>
	/// Each Menu must cache its UIWidget here before any fade. The loop does not break, so the last
	/// entry with MenuType.Main becomes the start menu.
	/// </summary>
	private void Init () {
		Menu startMenu = null;
		
		for (int i = 0; i < menus.Length; i ++) {
			menus[i].Init();
			
			if (menus[i].menuType == MenuType.Main) {
				startMenu = menus[i];
			}
		}
		
		curMenu = startMenu;
		previousMenus = new Stack<Menu>();
		
		if (GameInfo.instance.gameType != GameType.None) {
			LoadPowerupMenu();
		} else if (PlayerPrefs.GetInt("Tutorial Main Menu") == 0) {
			TutorialManager.instance.StartMainMenuTutorial();
		}
		
		// Invoke looks the method up by name, so renaming RemoveLoadScreen stops the load screen
		// from being removed.
		Invoke("RemoveLoadScreen", 0.1f);
	}

	public void ShowLeaderboards () {
		if (TutorialManager.instance.tutorialInProgress) return;

		GooglePlayManager.instance.ShowLeaderBoardsUI();
	}

	/// <summary>
	/// Uses the seventh entry of menus, so reordering the array in the inspector changes which menu
	/// opens here.
	/// </summary>
	private void LoadPowerupMenu () {
		ShowMenuInstant(menus[6].container);
	}

	private void RemoveLoadScreen () {
		SoundManager.SetIgnoreLevelLoad(true);
		SceneManager.instance.RemoveLoadScreen();
	}

	public MenuType GetLastMenu () {
		return PeekAtPreviousMenus();
	}
	
	public void ShowMenu (GameObject container) {
		ShowMenuComplete(container, false, false);
	}

	public void OpenTips () {
		Application.OpenURL("http://www.studio.example");
	}

	private void ShowMenuInstant (GameObject container) {
		ShowMenuComplete(container, false, true);
	}

	/// <summary>
	/// The destination is the last menu whose container matches. When going back, BackMenu has
	/// already popped the stack, so the menu being left is passed as the destination's predecessor.
	/// </summary>
	public void ShowMenuComplete (GameObject container, bool back, bool instant) {
		if (transitioning || TutorialManager.instance.tutorialInProgress) return;
		
		Menu nextMenu = null;
		
		for (int i = 0; i < menus.Length; i ++) {
			if (menus[i].container == container) {
				nextMenu = menus[i];
			}
		}
		
		// Example: going from Main to a menu whose transitions include neither None nor Main
		// returns here, and the flag stays false.
		if (nextMenu.GetTransition(curMenu.menuType, MenuType.None) == null) return;
		
		transitioning = true;
		
		curMenu.Close(PeekAtPreviousMenus(), nextMenu.menuType, instant);
		
		// The outgoing title fades only when the incoming menu has a title sprite.
		if (nextMenu.title != curMenu.title) {
			if (nextMenu.FadeInTitle(instant)) {
				curMenu.FadeOutTitle(instant);
			}
		}
		
		if (!back) {
			// The pushed menu becomes the peeked predecessor, so Open picks the transition keyed
			// by the menu just left.
			previousMenus.Push(curMenu);
			curMenu = nextMenu;
			
			curMenu.Open(PeekAtPreviousMenus(), instant);
		} else {
			nextMenu.Open(curMenu.menuType, instant);
			curMenu = nextMenu;
		}
	}
	
	public void FinishOpen () {
		transitioning = false;
	}
	
	public void Quit () {
		Application.Quit();
	}
	
	public void BackMenu () {
		if (transitioning || TutorialManager.instance.tutorialInProgress) return;
		
		if (previousMenus.Count > 0) {
			ShowMenuComplete(previousMenus.Pop().container, true, false);
		} else {
			ShowMenu(quitContainer);
		}
	}
	
	/// <summary>
	/// Returns MenuType.None on an empty stack. GetTransition treats None as "match by
	/// predecessor".
	/// </summary>
	private MenuType PeekAtPreviousMenus () {
		if (previousMenus.Count > 0) {
			return previousMenus.Peek().menuType;
		} else {
			return MenuType.None;
		}
	}

	private void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			BackMenu();
		}
	}
	
	[System.Serializable]
	public class Menu {
		public MenuType menuType;
		
		public GameObject container;
		
		public UISprite title;
		public Transition[] transitions;
		
		private UIWidget menuWidget;
		private int tweenID = -1;
		private int fadeID = -1;
		private int titleFadeID = -1;
		
		public void Init () {
			menuWidget = container.GetComponent<UIWidget>();
		}
		
		public void Open (MenuType lastMenu, bool instant) {
			Transition transition = GetTransition(lastMenu, MenuType.None);
			
			if (transition == null) return;
			
			container.SetActive(true);
			
			if (transition.transitionType == TransitionType.Fade) {
				FadeIn(instant);
			} else if (transition.transitionType == TransitionType.Move) {
				// Disable zeroes the scale, so a Move open restores it before sliding in.
				container.transform.localScale = Vector3.one;
				
				LeanTween.cancel(container, tweenID);
				if (instant) {
					container.transform.localPosition = transition.activePosition;
					MainMenuGUIManager.instance.FinishOpen();
				} else {
					container.transform.localPosition = transition.inactivePosition;
					tweenID = LeanTween.moveLocalY(container, transition.activePosition.y, .5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(FinishOpen).id;
				}
			} else if (transition.transitionType == TransitionType.Scale) {
				LeanTween.cancel(container, tweenID);
				if (transition.scaleTarget != null) {
					// The container sits at the target point, and its Offset child is shifted back
					// by the same amount. Scaling then grows out of that point while the content
					// ends where it was. Example: target (100,0) with offset 20 puts the container
					// at (100,20) and Offset at (-100,-20).
					container.transform.localPosition = transition.scaleTarget.localPosition + Vector3.up*transition.verticalOffset;
					container.transform.Find("Offset").localPosition = -transition.scaleTarget.localPosition - Vector3.up*transition.verticalOffset;
				} else {
					container.transform.localPosition = transition.scaleFromPosition;
				}
				// For Scale, activePosition is used as the target scale.
				tweenID = LeanTween.scale(container, transition.activePosition, transition.tweenTime).setEase(transition.tweenType).setDelay(transition.tweenDelayActivate).setOnComplete(FinishOpen).id;
			}
		}
		private void FinishOpen () {
			MainMenuGUIManager.instance.FinishOpen();
		}
		
		/// <summary>
		/// Chooses the transition keyed by the destination menu. If none matches, nothing animates
		/// and the menu stays shown.
		/// </summary>
		public void Close (MenuType lastMenu, MenuType targetMenu, bool instant) {
			Transition transition = GetTransition(lastMenu, targetMenu);
			
			if (transition == null) return;
			
			if (transition.transitionType == TransitionType.Fade) {
				FadeOut(instant);
			} else if (transition.transitionType == TransitionType.Move) {
				LeanTween.cancel(container, tweenID);
				tweenID = LeanTween.moveLocalY(container, transition.inactivePosition.y, .5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(Disable).id;
			} else if (transition.transitionType == TransitionType.Scale) {
				LeanTween.cancel(container, tweenID);
				// For Scale, inactivePosition is the end scale.
				tweenID = LeanTween.scale(container, transition.inactivePosition, transition.tweenTime).setEase(transition.tweenOutType).setDelay(transition.tweenDelayDeactivate).setOnComplete(Disable).id;
			}
		}
		
		private void Disable () {
			container.SetActive(false);
			container.transform.localScale = Vector3.zero;
		}
		
		/// <summary>
		/// Tweens from the widget's current alpha, so an interrupted fade resumes smoothly.
		/// </summary>
		public void FadeIn (bool instant) {
			LeanTween.cancel(container, fadeID);
			if (instant) {
				AdjustAlpha(1f);
				MainMenuGUIManager.instance.FinishOpen();
			} else {
				fadeID = LeanTween.value(container, AdjustAlpha, menuWidget.alpha, 1f, 0.2f).setOnComplete(FinishOpen).id;
			}
		}
		
		/// <summary>
		/// Dims to 0.3 instead of hiding, and leaves the container active.
		/// </summary>
		public void FadeOut (bool instant) {
			LeanTween.cancel(container, fadeID);
			if (instant) {
				AdjustAlpha(0.3f);
			} else {
				fadeID = LeanTween.value(container, AdjustAlpha, menuWidget.alpha, 0.3f, 0.2f).id;
			}
		}
		
		/// <summary>
		/// Returns false without a title so the caller keeps the previous title visible.
		/// </summary>
		public bool FadeInTitle (bool instant) {
			if (title == null) return false;
			
			LeanTween.cancel(container, titleFadeID);
			if (instant) {
				AdjustTitleAlpha(1f);
			} else {
				titleFadeID = LeanTween.value(container, AdjustTitleAlpha, title.alpha, 1f, 0.2f).id;
			}
			return true;
		}
		
		public bool FadeOutTitle (bool instant) {
			if (title == null) return false;
			
			LeanTween.cancel(container, titleFadeID);
			if (instant) {
				AdjustTitleAlpha(0.0f);
			} else {
				titleFadeID = LeanTween.value(container, AdjustTitleAlpha, title.alpha, 0f, 0.2f).id;
			}
			return true;
		}
		
		private void AdjustAlpha (float val) {
			menuWidget.alpha = val;
		}
		
		private void AdjustTitleAlpha (float val) {
			title.alpha = val;
		}
		
		/// <summary>
		/// An entry keyed by targetMenu wins. When targetMenu is not None, a miss returns null.
		/// Otherwise an entry keyed by None is tried first, then one keyed by lastMenu.
		/// </summary>
		public Transition GetTransition (MenuType lastMenu, MenuType targetMenu) {
			for (int i = 0; i < transitions.Length; i ++) {
				if (transitions[i].menu == targetMenu) {
					return transitions[i];
				}
			}
			
			if (targetMenu != MenuType.None) {
				return null;
			}
			for (int i = 0; i < transitions.Length; i ++) {
				if (transitions[i].menu == lastMenu) {
					return transitions[i];
				}
			}
			return null;
		}
		
		[System.Serializable]
		public class Transition {
			public MenuType menu;
			
			public TransitionType transitionType;
			
			public Vector3 activePosition;
			public Vector3 inactivePosition;
			
			/// <summary>
			/// When set, a Scale open grows from this transform's position; otherwise it starts
			/// from scaleFromPosition.
			/// </summary>
			public Transform scaleTarget;
			
			public Vector3 scaleFromPosition;
			public float verticalOffset;
			public LeanTweenType tweenType;
			public LeanTweenType tweenOutType;
			
			public float tweenTime;
			
			public float tweenDelayActivate;
			public float tweenDelayDeactivate;
		}
	}
}
