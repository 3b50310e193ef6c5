/// <summary>
/// The screen that the integration service reports to (the main menu or the world map).
/// </summary>
public interface IntegrationCallback
{
    void OnLoginFailed(string message);

    void OnConnectionFailed(string errorMesssage);

    void OnAuthorizationSuccessSaveReady();

    void OnRubiesChanged();

    void OnLoadFromBackup();

    void OnFriendsReceived();

    void OnPaymentSystemInit();
}
