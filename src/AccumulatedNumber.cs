using UnityEngine;

/// <summary>
/// Sums repeated amounts (experience from several kills) into one floating "+N" text, which lives
/// on while amounts keep coming.
/// </summary>
[RequireComponent(typeof(TextAnimation))]
public class AccumulatedNumber : MonoBehaviour
{
	private float total;

	public void Add(float amount)
	{
		TextAnimation text = GetComponent<TextAnimation>();
		total += amount;
		text.SetText("+" + Mathf.RoundToInt(total));
		text.StartAnimation(false);
	}

	/// <summary>
	/// Near its end the text is left to fade, and the next amount starts a new one.
	/// </summary>
	public bool IsExpired()
	{
		return GetComponent<TextAnimation>().endTime - Time.time < 0.3f;
	}

	public void UpdatePosition(Vector3 worldPosition)
	{
		GetComponent<TextAnimation>().SetPosition(worldPosition);
	}
}
