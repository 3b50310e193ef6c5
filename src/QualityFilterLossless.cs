/*
 * Works like a destroying filter but can be undone. On Awake it registers in
 * QualityDetection.QualityFilterLosslessList, then shows or hides its GameObject by whether the
 * current quality lies in the inclusive MinQuality to MaxQuality range. CheckFilter can run again
 * later.
 */
using UnityEngine;

public class QualityFilterLossless : MonoBehaviour {
	public Quality MinQuality = Quality.Lowest;
	public Quality MaxQuality = Quality.Ultra;

	private void Awake() {
		QualityDetection.QualityFilterLosslessList.Add(this);
		CheckFilter();
	}

	public void CheckFilter() {
		Quality currentQualityLevel = QualityDetection.GetQualityLevel();
		bool fitQuality = FitQuality(currentQualityLevel);
		// SetActive is called only when the state actually changes.
		if (gameObject.activeSelf != fitQuality) {
			gameObject.SetActive(fitQuality);
		}
	}

	public bool FitQuality(Quality current) {
		return current >= MinQuality && current <= MaxQuality;
	}

	public bool FitMaxAllowedQuality(Quality maxQuality) {
		return MinQuality <= maxQuality;
	}
}
