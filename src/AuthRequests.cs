/// <summary>
/// Запрос, который возвращает ник и фото для пользователя.
/// </summary>
internal class PlayerInfoRequest : Request
{
    public PlayerInfoRequest()
    {
    }

    #region implemented abstract members of Request

    /// <summary>
    /// This request has no fields and carries only its endpoint.
    /// </summary>
    public override string url
    {
        get
        {
            return "account/playerInfo";
        }
    }

    #endregion
}

/// <summary>
/// Регистрация пользователя по емэйл и паролю
/// </summary>
internal class RegisterRequest : Request
{
    public string email;
    public string password;

    /// <summary>
    /// The username argument is stored as email, so callers pass an email address here.
    /// </summary>
    public RegisterRequest(string username, string pass)
    {
        email = username;
        password = pass;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "account/register";
        }
    }

    #endregion
}
