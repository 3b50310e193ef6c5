using UnityEngine;

/// <summary>
/// Draw order of a sprite unit: units nearer the camera (lower z) in front, and the map node's
/// depthModifier moves the whole unit by layers.
/// </summary>
public class SortedUnit : MonoBehaviour
{
	const int LayerStep = 1000;

	internal int depthModifier;

	SpriteRenderer[] sprites;
	int[] baseOrders;

	void Awake()
	{
		sprites = GetComponentsInChildren<SpriteRenderer>();
		baseOrders = new int[sprites.Length];
		for (int i = 0; i < sprites.Length; i++) {
			baseOrders[i] = sprites[i].sortingOrder;
		}
	}

	void LateUpdate()
	{
		int order = depthModifier * LayerStep - Mathf.RoundToInt(transform.position.z * 10);
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i] != null) {
				sprites[i].sortingOrder = baseOrders[i] + order;
			}
		}
	}
}
