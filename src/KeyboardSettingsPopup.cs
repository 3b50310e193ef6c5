/// <summary>
/// Keeps the key-binding GUI shown while open. Closing hides it and syncs shortcuts, and the popup
/// closes itself once the GUI is hidden elsewhere.
/// </summary>
public class KeyboardSettingsPopup : IngamePopup {
    protected override void ManualAwake() {
        if (!cGUI.showingInputGUI) {
            cGUI.ToggleGUI();
        }
        onClose = CloseKeyboardSettings;
    }

    /// <summary>
    /// ToggleGUI flips the state, so each call is guarded by the current flag: the first only
    /// shows, the second only hides.
    /// </summary>
    private void CloseKeyboardSettings() {
        GuiBase.SyncShortCuts();
        if (cGUI.showingInputGUI) {
            cGUI.ToggleGUI();
        }
    }

    protected override void ManualUpdate() {
        if (!cGUI.showingInputGUI) {
            UnityEngine.Debug.Log("Back from keys");
            Close();
        }
    }
}
