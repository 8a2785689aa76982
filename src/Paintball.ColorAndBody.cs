/*
 * Keeps a paintball's colors and physics state. The color setters look up display colors in
 * PaintballLevelData. SetParent marks the ball attached and freezes its body, and RemoveRigidbody
 * acts only after that.
 */
using UnityEngine;

public enum BombColor {
	Empty, Yellow, Blue, Green
}
public partial class Paintball : MonoBehaviour {
	
	private Vector3 gameBoardPos;
	private bool attached;
	private bool destroyed;
	public BombColor bombColor;
	private ParticleSystem destroyParticles;

	public Color pastelPaintColor { get; private set; }

	public Vector3 levelBoardPosition;

	public void SetBombColor(BombColor bombColor)
	{
		this.bombColor = bombColor;
		// Only paintColor is refreshed here; color and pastelPaintColor keep their earlier values.
		paintColor = PaintballLevelData.data.GetBombColor(bombColor);
	}

	public void SetColor(PaintColor color)
	{
		this.color = color;
		paintColor = PaintballLevelData.data.GetPaintColor(color);
		pastelPaintColor = PaintballLevelData.data.GetPastelColor(color);
	}

	public void UpgradeToBomb(BombColor color) {
		isBomb = true;
		SetBombColor(color);
	}

	/// <summary>
	/// Only a ball that has attached is marked destroyed; its body is removed three seconds later.
	/// </summary>
	public void RemoveRigidbody() {
		if(attached) {
			destroyed = true;
			Destroy(gameObject.rigidbody2D, 3f);
		}
	}

	public void SetParent(Transform parent)
	{

		attached = true;
		// Velocities are cleared and the body made kinematic so physics no longer moves the ball
		// once it follows its parent.
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.isKinematic = true;
		rigidbody2D.angularVelocity = 0;
		transform.parent = parent;
	}
}
