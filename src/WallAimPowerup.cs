/*
 * A wall-aim button. If the powerup is owned, Awake applies it at once and disables the button;
 * otherwise clicks during play prompt a purchase.
 */
using UnityEngine;

public class WallAimPowerup : MonoBehaviour {
	public static WallAimPowerup instance;
	public GameInput gameInput;
	bool used;

	void Awake () {
		instance = this;
		if (PowerupManager.instance.HasPowerup(PowerupType.WallAim)) {
			Use();
		}
	}

	public void Use () {
		used = true;
		GetComponent <UIButton>().isEnabled = false;
		gameInput.UseWallAim();
	}

	void OnClick () {
		if (GameManager.instance.gameState != GameState.Playing) return;
		if (!used) {
			InGameMenuManager.instance.PromptBuyWallAim();
		}
	}
}
