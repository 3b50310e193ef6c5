using UnityEngine;

/// <summary>
/// A dialog cloud in a cinematic: fades in with its text; SimpleDialog closes it.
/// </summary>
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(SimpleDialog))]
public class DialogCloudCinematic : MonoBehaviour
{
	internal void SetText(string text)
	{
		GuiWidgets.Label(transform, "Text", text);
		TweenAlpha.Begin(gameObject, 0.3f, 1f);
	}
}
