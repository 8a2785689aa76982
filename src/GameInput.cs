using UnityEngine;

/// <summary>
/// One finger: a tap on the spare ball swaps it; above the launcher the finger aims, showing the
/// path on the preview line, and lifting it fires.
/// </summary>
public class GameInput : MonoBehaviour {
	public PaintballLauncher launcher;
	public float leftWall;
	public float rightWall;

	bool wallAim;
	bool pressedSpare;

	public void UseWallAim () {
		wallAim = true;
	}

	void Update () {
		Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (Input.GetMouseButtonDown(0)) {
			pressedSpare = Vector2.Distance(touch, launcher.swappablePosition) < 0.3f;
		}

		if (pressedSpare) {
			if (Input.GetMouseButtonUp(0)) {
				pressedSpare = false;
				launcher.Swap();
			}
			return;
		}

		bool aiming = touch.y > launcher.launcherPosition.y && CanShoot();
		if (Input.GetMouseButton(0) && aiming) {
			ShowAim(touch);
		} else {
			launcher.previewLine.enabled = false;
		}

		if (Input.GetMouseButtonUp(0) && aiming) {
			launcher.Launch(Input.mousePosition);
		}
	}

	/// <summary>
	/// Playing, or the Puzzle tutorial's steps 1 and 2, the ones a popped ball moves on.
	/// </summary>
	bool CanShoot () {
		GameState state = GameManager.instance.gameState;
		if (state == GameState.Playing) return true;
		int index = TutorialManager.instance.GetIndex();
		return state == GameState.Tutorial && GameInfo.instance.gameType == GameType.Puzzle && (index == 1 || index == 2);
	}

	/// <summary>
	/// Draws from the launcher to the side wall the shot reaches; with wall aim, also the bounce
	/// back across to the other wall.
	/// </summary>
	void ShowAim (Vector3 touch) {
		LineRenderer line = launcher.previewLine;
		Vector3 start = launcher.launcherPosition;
		Vector3 direction = touch - start;
		direction.z = 0;
		direction = direction.normalized;

		line.enabled = true;
		if (direction.x == 0) {
			line.SetVertexCount(2);
			line.SetPosition(0, start);
			line.SetPosition(1, start + direction * 20f);
			return;
		}

		float wall = direction.x < 0 ? leftWall : rightWall;
		Vector3 bounce = start + direction * ((wall - start.x) / direction.x);
		line.SetVertexCount(wallAim ? 3 : 2);
		line.SetPosition(0, start);
		line.SetPosition(1, bounce);
		if (wallAim) {
			Vector3 mirrored = new Vector3(-direction.x, direction.y, 0);
			line.SetPosition(2, bounce + mirrored * ((rightWall - leftWall) / Mathf.Abs(direction.x)));
		}
	}
}
