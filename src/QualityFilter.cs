/*
 * Destroys its own GameObject on Awake when the current quality level falls outside the inclusive
 * MinQuality to MaxQuality range, so the object exists only at matching settings.
 */
using UnityEngine;

public class QualityFilter : MonoBehaviour {
	public Quality MinQuality = Quality.Lowest;
	public Quality MaxQuality = Quality.Ultra;
	private void Awake() {
		CheckFilter();
	}

	public void CheckFilter() {
		Quality currentQualityLevel = QualityDetection.GetQualityLevel();
		if (!FitQuality(currentQualityLevel)) {
			Object.Destroy(gameObject);
		}
	}

	public bool FitQuality(Quality current) {
		return current >= MinQuality && current <= MaxQuality;
	}

	/// <summary>
	/// Checks only the lower bound, so an object whose MinQuality is at or below the cap passes
	/// whatever its MaxQuality is.
	/// </summary>
	public bool FitMaxAllowedQuality(Quality maxQuality) {
		return MinQuality <= maxQuality;
	}
}
