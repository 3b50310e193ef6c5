using UnityEngine;

/// <summary>
/// A jagged line between two moving objects for a given time, then hidden. Draws with the
/// LineRenderer on the same object.
/// </summary>
public class LightningEffect : MonoBehaviour
{
	public int segments = 8;
	public float jitter = 0.3f;

	Transform from;
	Transform to;
	Vector3 toOffset;
	float endTime;
	LineRenderer line;

	public void ManualStart(Transform fromTransform, Transform toTransform, Vector3 offset, float duration)
	{
		from = fromTransform;
		to = toTransform;
		toOffset = offset;
		endTime = Time.time + duration;
		line = GetComponent<LineRenderer>();
		Draw();
	}

	void Update()
	{
		Draw();
	}

	void Draw()
	{
		if (line == null) return;
		if (from == null || to == null || Time.time > endTime) {
			line.SetVertexCount(0);
			return;
		}
		LightningBolt.DrawJagged(line, from.position, to.position + toOffset, segments, jitter);
	}
}
