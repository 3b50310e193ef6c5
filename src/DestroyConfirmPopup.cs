/// <summary>
/// Confirms demolishing one of the player's own buildings. SetBuilding fills the icon, level and
/// damage bar from the building and wires the destroy button. A click destroys the building, closes
/// the popup and then calls onDestroySuccess if it is set.
/// </summary>
public class DestroyConfirmPopup : IngamePopup {
    public UILabel lvlLabel;

    public UILabel Header;

    public UILabel Descr;

    public UISprite ArtifactIcon;

    public UISprite Durability;

    public UIButton DestroyButton;

    internal System.Action onDestroySuccess;

    //
    // Метод: Устанавливает информацию о здании, к которому принадлежит всплывающее окно сноса.
    // 
    // Параметры:
    //   building: Экземпляр здания в сцене.
    //
    public void SetBuilding(Building building) {
        ArtifactIcon.spriteName = SdUtils.GetSpriteName(building.buildingKind, "86x80", building.level);
        ArtifactIcon.MakePixelPerfect();
        lvlLabel.text = building.level.ToString();
        // The bar shows damage rather than health: an HpPercent of 0.25 gives a fill of 0.75.
        Durability.fillAmount = 1f - building.attackable.HpPercent;
        // Assigning onClick replaces any handler from an earlier SetBuilding call, so only the
        // latest building can be destroyed.
        UIEventListener.Get(DestroyButton.gameObject).onClick = clicked => {
            building.DestroyOwnBuilding();
            Close();
            if (onDestroySuccess != null) {
                onDestroySuccess();
            }
        };
    }
}
