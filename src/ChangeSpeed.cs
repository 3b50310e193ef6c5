/*
 * Toggles game speed between 1x and 2x and shows the hover sprite while fast; speed returns to 1x
 * when the component starts and when it is destroyed.
 */
using System;
using UnityEngine;

public class ChangeSpeed : MonoBehaviour {
    public UISprite sprite;

    private void Start() {
        Time.timeScale = 1f;
        SyncScale();
    }

    private void OnDestroy() {
        Time.timeScale = 1f;
        SyncScale();
    }

    public void ToggleSpeed() {
        if (Math.Abs(Time.timeScale - 1f) < 0.0001f) {
            Time.timeScale = 2f;
            SyncScale();
        } else {
            Time.timeScale = 1f;
            SyncScale();
        }
    }

    private void SyncScale() {
        if (Math.Abs(Time.timeScale - 1f) < 0.0001f) {
            sprite.spriteName = "tier-button";
        } else {
            sprite.spriteName = "tier-button-hover";
        }
        // Also set as the normal sprite so the button keeps it once hover ends.
        sprite.GetComponent<UIButton>().normalSprite = sprite.spriteName;
    }
}
