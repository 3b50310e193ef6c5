/*
 * On Awake, decodes image bytes from TextAsset fields into the UITexture's main texture and into
 * its material's "_AlphaTex" slot. Slots that already hold a texture are left as they are.
 */
using UnityEngine;

public class TextureLoader : MonoBehaviour {

  public int Width;
  public int Height;
  public TextAsset NativeTexture;
  public TextAsset AlphaTexture;

  void Awake()
  {
	  UITexture localTexture = GetComponent<UITexture>();
	  if (localTexture.mainTexture == null && NativeTexture != null)
    {
      // LoadImage resizes the texture to the decoded image, so Width and Height only set the size
      // it is created with.
      Texture2D pTexture = new Texture2D(Width,Height);
      pTexture.LoadImage(NativeTexture.bytes);
		  localTexture.mainTexture = pTexture;
    }

	  if (localTexture.material.GetTexture("_AlphaTex") == null && AlphaTexture != null)
    {
      Texture2D aTexture = new Texture2D(Width, Height);
      aTexture.LoadImage(AlphaTexture.bytes);
		  localTexture.material.SetTexture("_AlphaTex", aTexture);
    }

  }
}
