// Stand-in for NGUI's UIWidget (NGUI 3.x UI toolkit, not available here): holds colour and size.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Snaps the position to whole units and the scale to 1, as NGUI does.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	// Geometry is not built here, so there is nothing to rebuild.
	public void MarkAsChanged() { }
}
