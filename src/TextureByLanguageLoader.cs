/*
 * Passes its own UITexture to a shared TextureByLanguage on awake, on enable and on each language
 * change, so that component updates this texture.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UITexture))]
public class TextureByLanguageLoader : MonoBehaviour
{
    public TextureByLanguage textureByLanguage;

    private UITexture texture;
 
    void Awake()
    {
        texture = gameObject.GetComponent<UITexture>();      
        UpdateLanguage();
        // Removed in OnDestroy to match this subscription.
        GuiBase.onLanguageChange += UpdateLanguage;
    }

    void OnDestroy()
    {
        GuiBase.onLanguageChange -= UpdateLanguage;
    }

    void OnEnable()
    {
        UpdateLanguage();
    }

    public void UpdateLanguage()
    {
        // With no target assigned, nothing happens.
        if (textureByLanguage != null)
        {
            textureByLanguage.UpdateLanguage(texture);
        }
    }
}
