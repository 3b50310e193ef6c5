using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// Distance from a point to the line of a ray (both ways, not only ahead of its origin).
	/// </summary>
	public static float DistanceToLine(Ray ray, Vector3 point)
	{
		return Vector3.Cross(ray.direction.normalized, point - ray.origin).magnitude;
	}
}
