using UnityEngine;

/// <summary>
/// A jagged line from this object to a target (plus an offset), redrawn every frame while it lives.
/// Draws with the LineRenderer on the same object.
/// </summary>
public class LightningBolt : MonoBehaviour
{
	public int segments = 8;
	public float jitter = 0.3f;

	Transform target;
	Vector3 offset;
	LineRenderer line;

	public void ManualStart(Transform boltTarget, Vector3 targetOffset)
	{
		target = boltTarget;
		offset = targetOffset;
		line = GetComponent<LineRenderer>();
		Draw();
	}

	void Update()
	{
		Draw();
	}

	void Draw()
	{
		if (line == null || target == null) return;
		DrawJagged(line, transform.position, target.position + offset, segments, jitter);
	}

	/// <summary>
	/// Also draws LightningEffect's line.
	/// </summary>
	internal static void DrawJagged(LineRenderer line, Vector3 from, Vector3 to, int segments, float jitter)
	{
		line.SetVertexCount(segments + 1);
		for (int i = 0; i <= segments; i++) {
			Vector3 point = Vector3.Lerp(from, to, i / (float)segments);
			if (i > 0 && i < segments) {
				point += Random.insideUnitSphere * jitter;
			}
			line.SetPosition(i, point);
		}
	}
}
