/*
 * Makes a UITexture pixel-perfect on start, on enable and on each language change. A loader can
 * hand it another texture through UpdateLanguage(UITexture).
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureByLanguage : MonoBehaviour {

	internal UITexture logoObject;

	void Start () {
		logoObject = transform.GetComponent<UITexture>();
  		UpdateLanguage ();
	}

	
  /// <summary>
  /// OnEnable can run before Start has set logoObject; the null check in UpdateLanguage covers that
  /// case.
  /// </summary>
  void OnEnable()
  {
    UpdateLanguage();
  }

	void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy, so a destroyed object does not stay on the
		// event.
		GuiBase.onLanguageChange += UpdateLanguage;
	}
	
	void OnDestroy()
	{
		GuiBase.onLanguageChange -= UpdateLanguage;
	}

  public void UpdateLanguage()
  {
    UpdateLanguage(null);
  }

  public void FixLanguage()
  {
    if (Session.CurrentLanguage == Language.English)
    {

    }
  }

	public void UpdateLanguage( UITexture newLogoObject) {

    // A null argument keeps the texture already held.
    if (newLogoObject != null)
    {
      logoObject = newLogoObject;
    }

    FixLanguage();

		if (logoObject != null)
		{
				logoObject.MakePixelPerfect ();
		}
  }
}
