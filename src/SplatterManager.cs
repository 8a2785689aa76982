/*
 * Spawns paint splats and tracks them for bulk removal. Each SplatterInfo is indexed by the
 * PaintColor value and supplies random still textures and random frame sequences. Awake sorts
 * every sequence by texture name so the frames play in name order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SplatterManager : MonoBehaviour {
	public static SplatterManager instance;

	[Serializable]
	public class SplatterInfo {
		[Serializable]
		public class SplatterAnimation {
			public Texture[] animations;

			public void SortTopSplatters () {
				List<Texture> animationsList = new List<Texture>(animations);

				animationsList.Sort( delegate(Texture a, Texture b) {
					return a.name.CompareTo(b.name);
				});

				animations = animationsList.ToArray();
			}
		}

		public PaintColor color;
		public SplatterAnimation[] splatterAnimations;
		public Texture[] variations;

		public Texture GetRandomVariation () {
			// Integer Range excludes the upper bound, so the index runs from 0 to Length - 1.
			return variations[UnityEngine.Random.Range(0, variations.Length)];
		}

		public Texture[] GetRandomAnimation () {
			return splatterAnimations[UnityEngine.Random.Range(0, splatterAnimations.Length)].animations;
		}

		public void SortTopSplatters () {
			for (int i = 0; i < splatterAnimations.Length; i++) {
				splatterAnimations[i].SortTopSplatters();
			}
		}

	}

	public SplatterInfo[] splatterInfo;

	public GameObject baseSplatPrefab;
	List<SplatterEffect> pastSplatters;

	void Awake () {
		instance = this;
		pastSplatters = new List<SplatterEffect>();

		for (int i = 0; i < splatterInfo.Length; i++) {
			splatterInfo[i].SortTopSplatters();
		}
	}

	public void GenerateSplatter ( PaintColor color, Vector3 position ) {
		// Splats appear only during Playing or Tutorial.
		if (GameManager.instance.gameState != GameState.Playing && GameManager.instance.gameState != GameState.Tutorial) return;
		// Placed 2 units along the forward axis from the hit point.
		GameObject splat = Instantiate(baseSplatPrefab, position + Vector3.forward * 2, Quaternion.identity) as GameObject;

		SplatterEffect splatEffect = splat.GetComponent <SplatterEffect>();

		// The order of splatterInfo entries must follow the PaintColor values.
		splatEffect.texture = splatterInfo[(int)color].GetRandomVariation();

		splatEffect.SetAnimation(splatterInfo[(int)color].GetRandomAnimation());

		pastSplatters.Add(splatEffect);
	}

	public void RemoveAll () {
		// Splats that have already destroyed themselves compare equal to null and are skipped.
		foreach (SplatterEffect splatEffect in pastSplatters) {
			if (splatEffect != null) {
				splatEffect.RemoveInstant();
			}
		}
		pastSplatters.Clear();
	}
}
