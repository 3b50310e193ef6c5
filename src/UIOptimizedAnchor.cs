using UnityEngine;

/// <summary>
/// Anchors that follow the screen size only when told to, instead of every frame. OnResize
/// re-places every anchored widget against the current screen.
/// </summary>
public class UIOptimizedAnchor : MonoBehaviour
{
	/// <summary>
	/// Position relative to the screen size, e.g. (0.5, -0.5) for the bottom right corner.
	/// </summary>
	public Vector2 relativeOffset;
	public Vector2 pixelOffset;

	private void Start()
	{
		Reposition();
	}

	public static void OnResize()
	{
		foreach (UIOptimizedAnchor anchor in FindObjectsOfType(typeof(UIOptimizedAnchor)))
			anchor.Reposition();
	}

	private void Reposition()
	{
		float width = GuiBase.screenWidth / GuiBase.resizeKoef;
		float height = GuiBase.screenHeight / GuiBase.resizeKoef;
		transform.localPosition = new Vector3(relativeOffset.x * width + pixelOffset.x, relativeOffset.y * height + pixelOffset.y, transform.localPosition.z);
	}
}
