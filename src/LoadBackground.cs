/*
 * Picks one of five backgrounds at random and serves the colours that match it.
 */
using UnityEngine;

public class LoadBackground : MonoBehaviour {

    public static LoadBackground instance;

    public Color[] backgroundColors;
    public Color[] nextLevelColors;

    private int colorIndex;

    private void Awake() {
        instance = this;

        // Integer Range excludes 6, giving 1 to 5.
        colorIndex = Random.Range(1, 6);
        GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("Backgrounds/" + colorIndex);
    }

    public Color GetColor() {
        return backgroundColors[colorIndex - 1];
    }

    public Color[] GetNextLevelColors() {
        // Pairs per background: index 3 reads entries 4 and 5, so ten entries are needed.
        return new Color[]{nextLevelColors[((colorIndex - 1) * 2)], nextLevelColors[((colorIndex - 1) * 2) + 1]};
    }
}
