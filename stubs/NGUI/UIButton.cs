// Stand-in for NGUI's UIButton (NGUI 3.x UI toolkit, not available here): runs its onClick delegates
// when the host clicks the object (SendMessage "OnClick") while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;
	string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; UpdateColor(); }
	}

	protected override bool IsNormal { get { return isEnabled; } }

	/// <summary>The sprite shown in the normal state; setting it changes the target sprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = TargetWidget as UISprite;
			if (sprite != null && isEnabled) sprite.spriteName = value;
		}
	}

	public void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
