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
		}

		void Start()
		{
			Session.LoadScene("MainMenu");
		}
	}
}
