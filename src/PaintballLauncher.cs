/*
 * Runs the launcher's two balls: one at launcherPosition ready to fire and a spare at
 * swappablePosition. Fire gives the current ball a body and velocity, then NextPaintball tweens
 * the spare into the launcher and makes a new spare; Swap trades the two balls, and ActivateBomb
 * replaces the current ball with bombPrefab. canFire is the shared gate: each of these clears it
 * when its tween starts, and a tween completion callback sets it again. Each time the current ball
 * changes, the preview line's color is tweened toward that ball's paintColor.
 */
using UnityEngine;

public class PaintballLauncher : MonoBehaviour {

	public static PaintballLauncher instance;
	public Transform bombPrefab;
	public float launchSpeed = 5;
	public Vector3 launcherPosition, swappablePosition;
	public ShotCounter shotCounter;
	public LineRenderer previewLine;

	private Transform currentPaintball, swappablePaintball;
	private bool canFire;
	private Color startingColor, targetColor;
	private int tweenID;
	void Awake () {
		instance = this;
		Init();
	}

	private void Init() {
		currentPaintball = ((GameObject)Instantiate(PaintballManager.instance.GetRandomPaintball(), launcherPosition, Quaternion.identity)).transform;
		swappablePaintball = ((GameObject)Instantiate(PaintballManager.instance.GetRandomPaintball(), swappablePosition, Quaternion.identity)).transform;

		// Waiting balls have their colliders off so they hit nothing; Fire turns the shot's
		// collider back on.
		currentPaintball.collider2D.enabled = false;
		swappablePaintball.collider2D.enabled = false;

		SetPreviewLineColor(currentPaintball.GetComponent<Paintball>().paintColor);

		canFire = true;
	}

	public bool CanFire() {
		return canFire;
	}

	/// <summary>
	/// Does nothing while a move is running, when no spare is left or when no shots remain. Zeroing
	/// z before normalising keeps the speed in the plane equal to launchSpeed.
	/// </summary>
	public void Fire (Vector3 direction) {

		if(canFire && swappablePaintball != null && shotCounter.GetShotsRemaining() > 0) {
			SoundManager.PlaySFX ("Shot Launch");
			direction.z = 0;
			direction = direction.normalized;

			Paintball paintball = currentPaintball.GetComponent<Paintball>();

			paintball.AddRigidbody ();

			TrailRenderer trail = currentPaintball.GetComponent<TrailRenderer>();
			trail.enabled = true;
			trail.material.color = paintball.paintColor;

			// For input (3, 4, 7) and launchSpeed 5, z becomes 0, the unit vector is (0.6, 0.8)
			// and the velocity is (3, 4).
			currentPaintball.rigidbody2D.velocity = direction * launchSpeed;
			currentPaintball.collider2D.enabled = true;

			// Must come after the velocity is set, since NextPaintball repoints currentPaintball
			// at the spare.
			NextPaintball();

			shotCounter.Shot();
		}

	}

	/// <summary>
	/// Firing stays off until the spare ends its 0.4 s move to the launcher. The swappable slot may
	/// be left null, and Swap and Fire check for that.
	/// </summary>
	private void NextPaintball() {

		canFire = false;

		LeanTween.moveLocal (swappablePaintball.gameObject, launcherPosition, 0.4f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (EnableFiring);

		currentPaintball = swappablePaintball;

		swappablePaintball = GetNewPaintball();

		if(swappablePaintball == null)
			return;

		currentPaintball.collider2D.enabled = false;
		swappablePaintball.collider2D.enabled = false;

	}

	private void EnableFiring() {
		canFire = true;
		SetPreviewLineColor(currentPaintball.GetComponent<Paintball>().paintColor);
	}

	private Transform GetNewPaintball() {
		GameObject go = PaintballManager.instance.GetRandomPaintball();

		// This first call only checks that a ball is available; the ball that is instantiated
		// comes from a second call.
		if(go == null) {
			return null;
		}

		return ((GameObject)Instantiate(PaintballManager.instance.GetRandomPaintball(), swappablePosition, Quaternion.identity)).transform;
	}

	public void Swap () {
		if(!canFire || currentPaintball == null || swappablePaintball == null) {
			return;
		}

		if(GameManager.instance.gameState != GameState.Playing) {
			// Since && binds tighter than ||, swapping outside play is allowed only in the Puzzle
			// tutorial at step 4 or 5.
			if(GameManager.instance.gameState != GameState.Tutorial || GameInfo.instance.gameType != GameType.Puzzle || 
			   TutorialManager.instance.GetIndex () != 4 && TutorialManager.instance.GetIndex () != 5) {
				return;
			}
		}

		if(GameManager.instance.gameState == GameState.Tutorial) {
			TutorialManager.instance.ProgressTutorial();
		}

		canFire = false;

		LeanTween.moveLocal (currentPaintball.gameObject, swappablePosition, 0.2f).setEase (LeanTweenType.easeInOutQuad);
		// Only this tween's completion swaps the references, so until then currentPaintball still
		// names the ball moving away.
		LeanTween.moveLocal (swappablePaintball.gameObject, launcherPosition, 0.2f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (FinishSwap);

		if(currentPaintball.GetComponent<Paintball>().color != swappablePaintball.GetComponent<Paintball>().color) {
			PaintballManager.instance.ResetAnimateGameBoard();
		}


	}

	private void ProgressTutorial() {
		TutorialManager.instance.ProgressTutorial();
	}

	private void FinishSwap() {
		Transform current = currentPaintball;
		currentPaintball = swappablePaintball;
		swappablePaintball = current;

		SetPreviewLineColor(currentPaintball.GetComponent<Paintball>().paintColor);
		canFire = true;
	}

	public void Launch(Vector3 targetPos) {
		Fire (Camera.main.ScreenToWorldPoint (targetPos) - launcherPosition);
	}

	public PaintColor GetColor() {
		return currentPaintball.GetComponent<Paintball>().color;
	}

	public void ActivateBomb() {
		canFire = false;
		// CreateBomb runs once the ball has shrunk to nothing, and it turns firing back on.
		LeanTween.scale (currentPaintball.gameObject, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (CreateBomb);
	}

	private void CreateBomb() {
		Destroy(currentPaintball.gameObject);
		currentPaintball = ((Transform)Instantiate(bombPrefab, launcherPosition, Quaternion.identity));
		currentPaintball.collider2D.enabled = false;
		currentPaintball.localScale = Vector3.zero;
		EnableFiring();
		// Firing is already allowed while the bomb grows to 0.45 scale.
		LeanTween.scale (currentPaintball.gameObject, Vector3.one * 0.45f, 0.5f).setEase (LeanTweenType.easeOutElastic);

		SetPreviewLineColor(currentPaintball.GetComponent<Paintball>().paintColor);
	}

	public bool BombActive() {
		if(currentPaintball != null && currentPaintball.GetComponent<Paintball>().isBomb) {
			return true;
		}

		return false;
	}

	private void SetPreviewLineColor(Color color) {
		// Stopping the running color tween keeps two tweens from writing the line at once.
		LeanTween.cancel (gameObject, tweenID);

		targetColor = color;
		// Starting from the material's present color lets a change mid-tween continue from
		// wherever the line is.
		startingColor = previewLine.material.color;
		tweenID = LeanTween.value (gameObject, SetLineColor, 0, 1, 0.3f).id;
	}

	private void SetLineColor(float val) {
		Color col = previewLine.material.color;
		float a = col.a;
		// Only RGB is blended; at val 0.5 from red to blue the line becomes (0.5, 0, 0.5) with its
		// own alpha kept.
		col = Color.Lerp (startingColor, targetColor, val);
		col.a = a;

		previewLine.material.color = col;
	}
}
