using System.Collections;
using UnityEngine;

/// <summary>
/// The script of the Loading and LoadingVersus scenes: loads Session.SceneToLoad. The versus
/// screen, where the scene holds one, shows both players first and starts the load from its Play.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	IEnumerator Start()
	{
		// One frame on screen before the load, so the loading screen is seen.
		yield return null;
		var versus = FindObjectOfType<VersusScreen>();
		if (versus != null)
		{
			versus.SetPlay(Load);
			versus.PrepareAnimation();
		}
		else
		{
			Load();
		}
	}

	void Load()
	{
		Debug.Log("Loading " + Session.SceneToLoad + (Session.ShowHints ? " with hints" : ""));
		Session.LoadLevel(Session.SceneToLoad);
	}
}
