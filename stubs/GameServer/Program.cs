// Stand-in for the game's server (not available here): answers the game's requests over HTTP on 127.0.0.1.
// Everything is kept in memory: accounts (device id or e-mail and password), saves, wealth,
// friends (the other accounts), gifts, bonuses, chat rooms, duels and game results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class Account
{
    public string Uid, Email, Password, Name;
    public string SaveData, SaveHash, SaveDescription;
    public long SaveCreatedAt;
    public int SaveFormat;
    public Dictionary<string, int> Wealth = new Dictionary<string, int> { { "LIVES", 5 } };
    public List<string> Inventory = new List<string>();
    public List<object> Gifts = new List<object>();
    public Dictionary<string, int> Stats = new Dictionary<string, int>();
    public Dictionary<string, int> LastLevel = new Dictionary<string, int>();
    public Dictionary<string, Dictionary<int, int>> LevelScores = new Dictionary<string, Dictionary<int, int>>();
    public int Rating = 1200;
    public DateTime LastPing = DateTime.MinValue;
    public DateTime LastGiftSent = DateTime.MinValue;
    public DateTime LastDailyBonus = DateTime.MinValue;
    public int DailyBonusDay;
}

class Duel
{
    public long Id;
    public string GameId, Host, Guest, Status = "Invited";
    public int Protocol;
    public HashSet<string> Notified = new HashSet<string>();
}

class ServerError : Exception
{
    public readonly int Status;
    public ServerError(int status, string message) : base(message) { Status = status; }
}

static class Program
{
    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    static readonly Dictionary<string, string> devices = new Dictionary<string, string>();
    static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    static readonly Dictionary<string, List<JObject>> chat = new Dictionary<string, List<JObject>>();
    static readonly List<Duel> duels = new List<Duel>();
    static readonly HashSet<string> gameResults = new HashSet<string>();
    static int nextAccount, nextChatId;
    static long nextDuelId;

    static int Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PROGRAM_SERVER_PORT") ?? "8765";
        string address = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Console.WriteLine("Game server on " + address);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Serve(context);
            }
            catch (Exception e)
            {
                Console.WriteLine("Request failed: " + e.Message);
            }
        }
    }

    static void Serve(HttpListenerContext context)
    {
        string url = context.Request.Url.AbsolutePath.Trim('/');
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        int status = 200;
        string answer;
        try
        {
            JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            object result;
            lock (accounts)
            {
                result = Handle(url, request, context.Request.Headers["X-Token"]);
            }
            answer = result == null ? "null" : JsonConvert.SerializeObject(result);
        }
        catch (ServerError e)
        {
            status = e.Status;
            answer = e.Message;
        }
        catch (JsonException e)
        {
            status = 400;
            answer = "bad request: " + e.Message;
        }
        Console.WriteLine(status + " " + url);
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static object Handle(string url, JObject r, string token)
    {
        switch (url)
        {
            case "account/deviceAuth": return DeviceAuth(Str(r, "deviceId"));
            case "account/login": return Login(Str(r, "email"), Str(r, "password"), Str(r, "deviceId"));
        }
        string myUid;
        if (token == null || !tokens.TryGetValue(token, out myUid)) throw new ServerError(401, "not authorized");
        Account me = accounts[myUid];
        if (url.StartsWith("game/game/")) return GameStatus(me, url.Substring("game/game/".Length), r);
        switch (url)
        {
            case "account/register": return Register(me, Str(r, "email"), Str(r, "password"));
            case "account/logout":
                devices.Remove(Str(r, "deviceId") ?? string.Empty);
                tokens.Remove(token);
                return new { };
            case "account/playerInfo":
                return new { rating = me.Rating, leagueId = League(me), division = (me.Rating / 100) % 5 + 1, nick = me.Name, photo = "" };
            case "save/info":
                return me.SaveHash == null ? null : new { description = me.SaveDescription, saveHash = me.SaveHash, createdAt = me.SaveCreatedAt, format = me.SaveFormat };
            case "save/load":
                return new { data = me.SaveData, saveHash = me.SaveHash, description = me.SaveDescription, createdAt = me.SaveCreatedAt, format = me.SaveFormat };
            case "save": return Save(me, r);
            case "wealth/get":
                return me.Wealth.Select(kv => new { type = kv.Key, balance = kv.Value, secondsTillNext = 0 }).ToList();
            case "wealth": return ReportTransactions(me, r);
            case "wealth/addItem":
                me.Inventory.Add(Str(r, "itemId"));
                return new { };
            case "game/lvlDone": return LevelDone(me, r);
            case "integration/getFriends":
                return new { friends = accounts.Values.Where(a => a != me).Select(FriendInfo).ToList() };
            case "integration/friendInfo": return FriendInfoResponse(Find(Str(r, "uid")));
            case "integration/gift": return Gift(me, r);
            case "integration/unlockStat":
                me.Stats[Str(r, "stat_name")] = (int?)r["value"] ?? 1;
                return new { };
            case "integration/duel": return CreateDuel(me, r);
            case "integration/duel/invite": return Invite(me);
            case "integration/duel/accept": return Answer(me, "Accepted", (int?)r["protocol"]);
            case "integration/duel/deny": return Answer(me, "Denied", null);
            case "integration/duel/start": return SetDuelStatus(me, "Started");
            case "integration/duel/finish": return SetDuelStatus(me, "Finished");
            case "integration/duel/cancel": return SetDuelStatus(me, "Cancelled");
            case "ping": return Ping(me);
            // A bonus is handed out once, at its login; the game's report of it has nothing left to change.
            case "bonus/report": return new { };
            case "chat/get": return ChatSince(Str(r, "rmNm"), (int?)r["pos"] ?? 0);
            case "chat/send": return SendChat(me, r);
        }
        throw new ServerError(404, "unknown url " + url);
    }

    static string Str(JObject r, string name)
    {
        return r[name] == null || r[name].Type == JTokenType.Null ? null : (string)r[name];
    }

    static string NewToken(Account a)
    {
        string token = Guid.NewGuid().ToString("N");
        tokens[token] = a.Uid;
        return token;
    }

    static Account Find(string uid)
    {
        Account account;
        if (uid == null || !accounts.TryGetValue(uid, out account)) throw new ServerError(404, "unknown player " + uid);
        return account;
    }

    static int League(Account a)
    {
        return Math.Max(0, (a.Rating - 1000) / 500);
    }

    #region Accounts

    static object LoginData(Account a, bool newAccount)
    {
        bool hasFriends = accounts.Count > 1;
        // The bonuses are handed out here, to be shown; their rubies wait as BONUS_RUBIES for the game to take.
        var bonuses = DailyBonus(a);
        return new
        {
            uid = a.Uid, token = NewToken(a), email = a.Email, name = a.Name, photo = "", newAccount,
            CanGiftsBeSentNow = hasFriends && CanSendGifts(a),
            CanGiftsBeSentInGeneral = hasFriends,
            bonuses
        };
    }

    /// <summary>
    /// The day's login bonus, once a (UTC) day: rubies that grow while the player comes back day
    /// after day; a day missed starts the chain over.
    /// </summary>
    static List<JObject> DailyBonus(Account a)
    {
        DateTime today = DateTime.UtcNow.Date;
        if (a.LastDailyBonus == today) return new List<JObject>();
        a.DailyBonusDay = a.LastDailyBonus == today.AddDays(-1) ? a.DailyBonusDay + 1 : 0;
        a.LastDailyBonus = today;
        int amount = 5 * (Math.Min(a.DailyBonusDay, 6) + 1);
        a.Wealth["BONUS_RUBIES"] = a.Wealth.GetValueOrDefault("BONUS_RUBIES") + amount;
        return new List<JObject> { new JObject
        {
            ["id"] = "daily-" + a.Uid + "-" + today.ToString("yyyyMMdd"), ["bonusType"] = "PER_DAY_CHAINED", ["rewardType"] = "RUBIES",
            ["amount"] = amount, ["day"] = a.DailyBonusDay
        } };
    }

    static object DeviceAuth(string deviceId)
    {
        if (string.IsNullOrEmpty(deviceId)) throw new ServerError(400, "no device id");
        string uid;
        bool created = false;
        if (!devices.TryGetValue(deviceId, out uid))
        {
            nextAccount++;
            var account = new Account { Uid = "u" + nextAccount, Name = "Player " + nextAccount };
            accounts.Add(account.Uid, account);
            devices[deviceId] = uid = account.Uid;
            created = true;
        }
        return LoginData(accounts[uid], created);
    }

    static object Login(string email, string password, string deviceId)
    {
        Account a = accounts.Values.FirstOrDefault(x => x.Email != null && x.Email == email && x.Password == password);
        if (a == null) throw new ServerError(403, "Login or password is incorrect");
        if (!string.IsNullOrEmpty(deviceId)) devices[deviceId] = a.Uid;
        return LoginData(a, false);
    }

    static object Register(Account me, string email, string password)
    {
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) throw new ServerError(400, "Email and password are needed");
        if (accounts.Values.Any(a => a != me && a.Email == email)) throw new ServerError(409, "This email is already registered");
        me.Email = email;
        me.Password = password;
        me.Name = email.Split('@')[0];
        return new { };
    }

    #endregion

    #region Saves, wealth, results

    static object Save(Account me, JObject r)
    {
        string last = Str(r, "lastSaveHash");
        if (me.SaveHash != null && last != me.SaveHash)
            throw new ServerError(409, "conflict: the server holds a newer save (" + me.SaveDescription + ")");
        me.SaveData = Str(r, "data");
        me.SaveHash = Str(r, "currentSaveHash");
        me.SaveDescription = Str(r, "desc");
        me.SaveFormat = (int?)r["format"] ?? 0;
        me.SaveCreatedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        return new { localSaveHash = me.SaveHash, remoteSaveHash = me.SaveHash };
    }

    static object ReportTransactions(Account me, JObject r)
    {
        foreach (JObject t in (r["transactions"] as JArray ?? new JArray()).OfType<JObject>())
        {
            string type = (string)t["type"];
            int balance;
            me.Wealth.TryGetValue(type, out balance);
            me.Wealth[type] = balance + ((int?)t["delta"] ?? 0);
        }
        return new { };
    }

    static object LevelDone(Account me, JObject r)
    {
        string campaign = Str(r, "campaign");
        int level = (int?)r["level"] ?? 0;
        bool win = (bool?)r["win"] ?? false;
        int last;
        me.LastLevel.TryGetValue(campaign, out last);
        me.LastLevel[campaign] = Math.Max(last, win ? level : level - 1);
        if (!me.LevelScores.ContainsKey(campaign)) me.LevelScores[campaign] = new Dictionary<int, int>();
        if (win)
        {
            int score;
            me.LevelScores[campaign].TryGetValue(level, out score);
            me.LevelScores[campaign][level] = score + 1;
        }
        return new { };
    }

    /// <summary>A game's first result for the player moves its rating.</summary>
    static object GameStatus(Account me, string path, JObject r)
    {
        if (gameResults.Add(path.Split('/')[0] + " " + me.Uid))
            me.Rating = Math.Max(0, me.Rating + ((bool?)r["isWinner"] == true ? 25 : -25));
        return new { };
    }

    #endregion

    #region Friends, gifts, duels, ping

    static object FriendInfo(Account a)
    {
        return new { uid = a.Uid, name = a.Name, lastName = "", photo = "", online = DateTime.UtcNow - a.LastPing < TimeSpan.FromMinutes(1) };
    }

    static object FriendInfoResponse(Account a)
    {
        int lives;
        a.Wealth.TryGetValue("LIVES", out lives);
        var levels = a.LastLevel.ToDictionary(kv => kv.Key, kv => (object)new
        {
            lastLevel = kv.Value,
            levelScores = a.LevelScores.ContainsKey(kv.Key) ? a.LevelScores[kv.Key] : new Dictionary<int, int>()
        });
        return new
        {
            name = a.Name, lastName = "", livesAmount = lives, rating = a.Rating,
            online = DateTime.UtcNow - a.LastPing < TimeSpan.FromMinutes(1),
            campaigns = new { levels }
        };
    }

    /// <summary>
    /// Gifts go out once a (UTC) day, as the game's gift timer counts down to the next day.
    /// </summary>
    static bool CanSendGifts(Account a)
    {
        return a.LastGiftSent.Date < DateTime.UtcNow.Date;
    }

    /// <summary>
    /// A life gift is counted on the receiver's balance here and handed to the receiver at the next ping.
    /// </summary>
    static object Gift(Account me, JObject r)
    {
        if (!CanSendGifts(me)) throw new ServerError(409, "gifts can be sent again tomorrow");
        var uids = (r["uids"] as JArray ?? new JArray()).Select(t => (string)t).ToList();
        foreach (string uid in uids)
        {
            Account friend = Find(uid);
            friend.Gifts.Add(new { sender = me.Name, uid = me.Uid, type = Str(r, "giftType") });
            if (Str(r, "giftType") == "Life") friend.Wealth["LIVES"] = friend.Wealth.GetValueOrDefault("LIVES") + 1;
        }
        me.LastGiftSent = DateTime.UtcNow;
        return new { };
    }

    static Duel MyDuel(Account me)
    {
        return duels.LastOrDefault(d => (d.Host == me.Uid || d.Guest == me.Uid) && d.Status != "Finished" && d.Status != "Cancelled" && d.Status != "Denied");
    }

    static object CreateDuel(Account me, JObject r)
    {
        string uid = Str(r, "uid");
        if (uid == null || !accounts.ContainsKey(uid) || uid == me.Uid) return new { success = false };
        duels.RemoveAll(d => d.Host == me.Uid && d.Status == "Invited");
        duels.Add(new Duel
        {
            Id = ++nextDuelId, GameId = Guid.NewGuid().ToString("N"), Host = me.Uid, Guest = uid,
            Protocol = (int?)r["protocolVersion"] ?? 0
        });
        return new { success = true };
    }

    static object Invite(Account me)
    {
        Duel d = duels.LastOrDefault(x => x.Guest == me.Uid && x.Status == "Invited");
        if (d == null) return null;
        Account host = accounts[d.Host];
        return new { id = d.Id, uid = host.Uid, nick = host.Name, photo = "", protocol = d.Protocol, gameId = d.GameId };
    }

    static object Answer(Account me, string status, int? protocol)
    {
        Duel d = duels.LastOrDefault(x => x.Guest == me.Uid && x.Status == "Invited");
        if (d == null) throw new ServerError(404, "no duel invite");
        if (protocol != null && protocol != d.Protocol) throw new ServerError(409, "protocol mismatch");
        d.Status = status;
        d.Notified.Clear();
        return new { };
    }

    static object SetDuelStatus(Account me, string status)
    {
        Duel d = MyDuel(me);
        if (d == null) throw new ServerError(404, "no duel");
        d.Status = status;
        d.Notified.Clear();
        return new { };
    }

    /// <summary>
    /// Hands out the queued gifts, the player's newest duel once a state, and
    /// the seconds since the duel partner last pinged.
    /// </summary>
    static object Ping(Account me)
    {
        me.LastPing = DateTime.UtcNow;
        var gifts = me.Gifts.ToList();
        me.Gifts.Clear();
        object command = null;
        int silence = 0;
        Duel d = duels.LastOrDefault(x => x.Host == me.Uid || x.Guest == me.Uid);
        if (d != null && d.Notified.Add(me.Uid))
        {
            bool host = d.Host == me.Uid;
            command = new { gameId = d.GameId, duelStatus = d.Status, isHost = host, friendUid = host ? d.Guest : d.Host };
        }
        Duel active = MyDuel(me);
        if (active != null && active.Status == "Started")
        {
            Account partner = accounts[active.Host == me.Uid ? active.Guest : active.Host];
            silence = partner.LastPing == DateTime.MinValue ? 0 : (int)(DateTime.UtcNow - partner.LastPing).TotalSeconds;
        }
        return new { gifts, sl = silence, command };
    }

    #endregion

    #region Chat

    static List<JObject> Room(string room)
    {
        List<JObject> messages;
        if (!chat.TryGetValue(room ?? string.Empty, out messages)) chat[room ?? string.Empty] = messages = new List<JObject>();
        return messages;
    }

    static object ChatSince(string room, int pos)
    {
        return Room(room).Where(m => (int)m["id"] > pos).TakeLast(50).ToList();
    }

    static object SendChat(Account me, JObject r)
    {
        string room = Str(r, "rmNm");
        Room(room).Add(new JObject
        {
            ["roomName"] = room, ["id"] = ++nextChatId, ["name"] = me.Name,
            ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["text"] = Str(r, "msg"), ["type"] = Str(r, "type") ?? "Msg"
        });
        return ChatSince(room, (int?)r["pos"] ?? 0);
    }

    #endregion
}
