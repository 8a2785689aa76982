using UnityEngine;

/// <summary>
/// Paint, pastel and bomb colours, indexed by their enums.
/// </summary>
public class PaintballLevelData {
	public static PaintballLevelData data = new PaintballLevelData();

	// Blue, Green, Orange, Pink, Purple, Red, Aqua, Yellow
	Color[] paintColors = {
		new Color(0.15f, 0.4f, 0.95f), new Color(0.2f, 0.8f, 0.25f), new Color(1f, 0.55f, 0.1f), new Color(1f, 0.4f, 0.7f),
		new Color(0.6f, 0.25f, 0.85f), new Color(0.9f, 0.15f, 0.15f), new Color(0.1f, 0.85f, 0.85f), new Color(1f, 0.9f, 0.15f)
	};

	Color[] pastelColors = {
		new Color(0.6f, 0.75f, 1f), new Color(0.65f, 0.95f, 0.65f), new Color(1f, 0.8f, 0.6f), new Color(1f, 0.75f, 0.88f),
		new Color(0.82f, 0.68f, 0.95f), new Color(1f, 0.65f, 0.65f), new Color(0.65f, 0.95f, 0.95f), new Color(1f, 0.97f, 0.65f)
	};

	// Empty, Yellow, Blue, Green
	Color[] bombColors = {
		Color.white, new Color(1f, 0.9f, 0.15f), new Color(0.15f, 0.4f, 0.95f), new Color(0.2f, 0.8f, 0.25f)
	};

	public Color GetPaintColor (PaintColor color) {
		return paintColors[(int)color];
	}

	public Color GetPastelColor (PaintColor color) {
		return pastelColors[(int)color];
	}

	public Color GetBombColor (BombColor color) {
		return bombColors[(int)color];
	}
}
