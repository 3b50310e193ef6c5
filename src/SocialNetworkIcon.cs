/*
 * Shows the integration service's partner share icon on this object's UISprite, checked again in
 * Awake and in each OnEnable, and hides the sprite when no service exists or the icon is empty.
 */
using UnityEngine;

	public class SocialNetworkIcon : MonoBehaviour
	{
		private UISprite uISprite;
		
		private void Awake()
		{
			uISprite = GetComponent<UISprite>();	
			UpdateIcon();
		}
		
		private void UpdateIcon()
		{
			string icon = string.Empty;
			if (Session.IntegrationServiceExists())
			{
				icon = Session.IntegrationService.GetPartnerShareIcon();
			}
			
			if (icon != string.Empty)
			{
				SdUtils.SetSpriteName(uISprite.transform, icon);
			}
			else
			{
				NGUITools.SetActive(uISprite.gameObject, false);
			}
		}
		private void OnEnable()
		{
			UpdateIcon();
		}
	}
