using UnityEngine;

namespace Assets.Scripts._EntryPoint
{
	/// <summary>
	/// The script of the first scene (Loader): creates the integration service, which lives through
	/// every scene and starts its payment service when the main menu asks, then opens the main menu.
	/// </summary>
	public class EntryPoint : MonoBehaviour
	{
		void Awake()
		{
			new GameObject("IntegrationService").AddComponent<IntegrationService>();
			// NGUI keeps the chosen language; the game's own (audio language, flag) follows it again.
			LanguageUtils.SetLanguage((Language)System.Enum.Parse(typeof(Language), Localization.language));
		}

		void Start()
		{
			Session.LoadScene("MainMenu");
		}
	}
}
