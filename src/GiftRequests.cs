/*
 * Request and response shapes for gifts, bonuses and friend progress. GetFriendInfoRequest,
 * BonusRequest and GiftRequest each name one endpoint. FriendInfoResponse carries a friend's
 * names, lives, rating, online flag and per-campaign progress through LevelsStatus and
 * CampaignInfo.
 */
using System.Collections.Generic;

public class GiftResponse
{
    public string sender;
    public string uid;
    public GiftType type;
}

internal class GetFriendInfoRequest : Request
{
    public string uid;
    public string source;

    public GetFriendInfoRequest(string uid, string source)
    {
        this.uid = uid;
        this.source = source;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/friendInfo";
        }
    }

    #endregion
}

internal class BonusRequest : Request
{
    public string bonusId;

    public BonusRequest(string bonusId)
    {
        this.bonusId = bonusId;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "bonus/report";
        }
    }

    #endregion
}

public class LevelsStatus
{
    /// <summary>
    /// Initialised empty, so a newly built LevelsStatus iterates as having no campaigns.
    /// </summary>
    public Dictionary<Campaign, CampaignInfo> levels = new Dictionary<Campaign, CampaignInfo>();

    public override string ToString()
    {
        // Formats the dictionary object itself, so the output shows its type name rather than its
        // entries.
        return string.Format("Levels: {0}", levels);
    }
}

public class CampaignInfo
{
    public int lastLevel;
    public Dictionary<int, int> levelScores;

    public override string ToString()
    {
        string output = string.Format("LastLevel: {0} ", lastLevel);
        // Appends each level and score pair in dictionary order: lastLevel 3 with {1:500} gives
        // "LastLevel: 3 Level: 1 score:500".
        foreach(var kvp in levelScores)
        {
            output += "Level: " + kvp.Key + " score:" + kvp.Value;
        }
        return output;
    }
}

public class FriendInfoResponse
{
    public string name;
    public string lastName;
    public int livesAmount;
    /// <summary>
    /// A newly built response, such as the one CheckFriendInfoResponse creates, starts at rating
    /// 1200.
    /// </summary>
    public int rating = 1200;
    public bool online;
    public LevelsStatus campaigns = null;

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder (256);
        // Lists only each campaign's last level, one per line; a null campaigns prints nothing
        // after the label.
        if (campaigns != null)
        {
            foreach(var kvp in campaigns.levels)
            {
                builder.Append (kvp.Key + "=>" + kvp.Value.lastLevel);
                builder.Append("\n");
            }
        }
        return "FriendInfoResponse:\nName: " + name + "\nLastname: " + lastName + "\nLives: " + livesAmount + "\nRating: " + rating + "\n Campaigns:" + builder.ToString();
    }
}
#region Friends list

internal class GiftRequest : Request
{
    public List<string> uids;
    public string source;
    public string giftType;

    public GiftRequest(List<string> uids, string source, GiftType giftType)
    {
        this.uids = uids;
        this.source = source;
        // Stored as the enum's name text, so the request carries the name rather than the numeric
        // value.
        this.giftType = giftType.ToString();
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/gift";
        }
    }

    #endregion
}
#endregion
