using UnityEngine;

/// <summary>
/// A shop slot offering one artifact; a click opens the buy popup, and a bought artifact leaves
/// the shop.
/// </summary>
public class ArtifactShopItemSlot : MonoBehaviour
{
	internal ArtifactInShop artifactInShop;

	private void Awake()
	{
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		UIEventListener.Get(gameObject).onClick = clicked => GuiBase.ShowArtifactBuyPopup(artifactInShop, this);
	}

	internal void SetArtifact(ArtifactInShop artifact)
	{
		artifactInShop = artifact;
		name = artifact.ArtifactKind.ToString();
		GuiWidgets.Sprite(transform, "Icon", artifact.ArtifactKind.ToString());
		GuiWidgets.Label(transform, "Price", "[gold] " + artifact.GetPrice());
	}

	internal void Sold()
	{
		artifactInShop = null;
		NGUITools.SetActive(gameObject, false);
	}
}
