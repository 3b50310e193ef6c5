// Stand-in for NGUI's UILocalize (NGUI 3.0.x UI toolkit, not available here): sets its label to the
// localized text of its key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	protected void Start()
	{
		UILabel label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key) && label != null) key = label.text;
		Localize();
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
