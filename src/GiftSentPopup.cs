/// <summary>
/// Подарки отправлены.
/// 
/// Управляет всплывающим окном "Подарки отправлены".
/// </summary>
public class GiftSentPopup : IngamePopup {
}
