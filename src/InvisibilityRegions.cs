/*
 * Tracks temporary zones along the x axis that hide positions. AddInvisibleRegion spawns a prefab,
 * sets its center and radius, registers it after a delay, and after the duration unregisters and
 * destroys it. IsVisible and GetVisibleK look only at registered regions, so during the delay the
 * object exists but hides nothing.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

class InvisibilityRegions
{
	List<InvisibleRegion> regions = new List<InvisibleRegion>();

	internal void AddInvisibleRegion (Vector3 center, float radius, float duration, float delay)
	{
		// The prefab must carry an InvisibleRegion component, or the following calls fail on null.
		Transform instance = (Object.Instantiate(Resources.Load("InvisibleRegion", typeof(GameObject))) as GameObject).transform;
		var script = instance.GetComponent<InvisibleRegion>();
		instance.position = center + Vector3.back * 3f;
		script.SetCenter(center.x);
		script.SetRadius(radius);
		// This class is not a MonoBehaviour, so the coroutines run on the region's own component.
		// They stop if that object is destroyed early.
		script.StartCoroutine(AddInvisibleRegionCoroutine(script, duration, delay));
	}

    private IEnumerator AddInvisibleRegionCoroutine(InvisibleRegion region, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        regions.Add(region);
        region.StartCoroutine(RemoveRegion(region, duration));
    }

	internal bool IsVisible(Vector3 position)
	{
		foreach (InvisibleRegion region in regions)
		{
			if (region.IsInside(position))
			{
				return false;
			}
		}
		return true;
	}
	
	IEnumerator RemoveRegion (InvisibleRegion regionToRemove, float duration)
	{
		yield return new WaitForSeconds(duration);
		regions.Remove(regionToRemove);
		// The region leaves the list at once, but its object is destroyed one second later.
		Object.Destroy(regionToRemove.gameObject,1f);
	}

    /// <summary>
    /// Returns the smallest visibility factor among active regions, from 0 (hidden) to 1; with no
    /// regions it is 1.
    /// </summary>
    public float GetVisibleK(Vector3 position)
    {
        if (regions.Count == 0)
        {
            return 1;
        }
        float minimalVisibility = 1f;
        foreach (InvisibleRegion region in regions)
        {
            if (region.GetVisionK(position) < minimalVisibility)
            {
                minimalVisibility = region.GetVisionK(position);
            }
        }
        return minimalVisibility;

    }
}

class InvisibleRegion : MonoBehaviour
{
	float Center;
	float Radius;
	
	internal void SetCenter (float center)
	{
		Center = center;
	}
	
	internal void SetRadius (float radius)
	{
		Radius = radius;
	}
	
	public bool IsInside (Vector3 position)
	{
        return GetVisionK(position) < 0.0001f;
	}

    public float GetVisionK(Vector3 position)
    {
        // Only x is used. With Center 5 and Radius 2: x=6 gives |1|-2=-1, clamped to 0 (inside);
        // x=7.5 gives 0.5; x≥8 gives 1 (fully visible).
        return Mathf.Clamp01(Mathf.Abs(position.x - Center) - Radius);
    }
}
