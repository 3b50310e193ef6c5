using System.Collections.Generic;

/// <summary>
/// The server's answer to an authorization: the account and what it may do now.
/// </summary>
public class LoginData
{
    public string uid;
    public string token;
    public string email;
    public string name;
    public string photo;
    public bool newAccount;
    public bool CanGiftsBeSentNow;
    public bool CanGiftsBeSentInGeneral;
    public List<BonusResponse> bonuses = new List<BonusResponse>();
}
