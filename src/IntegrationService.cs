using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's link to its server and the payment service: authorization, wealth (rubies, lives,
/// premium) with its transactions, saves, friends, gifts, bonuses, chat, duels and shares. It lives
/// on a DontDestroyOnLoad object and reports to the current IntegrationCallback.
/// </summary>
public class IntegrationService : MonoBehaviour
{
    /// <summary>
    /// The game server: 127.0.0.1 on PROGRAM_SERVER_PORT (default 8765).
    /// </summary>
    public static string ServerAddress = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PROGRAM_SERVER_PORT") ?? "8765") + "/";

    private const float PingInterval = 20f;
    private const float RequestTimeout = 15f;

    internal AbstractPaymentService paymentService;
    internal IntegrationCallback callback;
    internal SavedTransactions saveTransactions = new SavedTransactions();

    public bool Ready { get; set; }
    public bool EnqueOnlineSave { get; set; }
    public LoginData LoginData { get; private set; }
    public AuthRequest CurrentAuth { get; private set; }

    private string token;
    private FriendInfo myInfo;
    internal FriendInfo opponentInfo;
    private List<FriendInfo> friends;
    private readonly Dictionary<WealthType, int> wealth = new Dictionary<WealthType, int>();
    private readonly Dictionary<WealthType, DateTime> nextIncome = new Dictionary<WealthType, DateTime>();
    private readonly Dictionary<string, int> chatPositions = new Dictionary<string, int>();
    private string chatRoom = "English";
    private bool lifeSpent;
    private bool reporting;
    private bool pinging;
    private bool savingOnline;
    private readonly Queue<Action> pendingSaves = new Queue<Action>();
    internal DuelCommand LastDuelCommand;

    /// <summary>
    /// The callback, unless its screen is gone.
    /// </summary>
    internal IntegrationCallback ActiveCallback
    {
        get
        {
            var screen = callback as UnityEngine.Object;
            return callback is UnityEngine.Object && screen == null ? null : callback;
        }
    }

    public AbstractPaymentService PaymentService
    {
        get { return paymentService; }
    }

    #region Statics

    public static bool IntegrationServiceExists()
    {
        return Session.IntegrationServiceExists();
    }

    /// <summary>
    /// Rubies needed for an amount of gold at the plain rate, rounded up.
    /// </summary>
    public static int GetGoldCostInRubies(int gold)
    {
        return Mathf.Max(0, (gold + RubySetup.GoldPerRuby - 1) / RubySetup.GoldPerRuby);
    }

    /// <summary>
    /// Rubies a store item gives.
    /// </summary>
    public static int GetItemValue(ItemType type)
    {
        ItemPrice price;
        return PartnerSetup.CurrentPartnerConfig.Prices.TryGetValue(type, out price) ? price.GetValue() : 0;
    }

    public float GetItemPriceFloat(ItemType type)
    {
        ItemPrice price;
        return PartnerSetup.CurrentPartnerConfig.Prices.TryGetValue(type, out price) ? price.price : 0f;
    }

    #endregion

    #region Start, callbacks, authorization

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Session.IntegrationService = this;
        LoadWealth();
        if (GetComponent<Multiplayer>() == null) gameObject.AddComponent<Multiplayer>();
    }

    /// <summary>
    /// Called by the main menu: starts the payment service (which authorizes) the first time, and
    /// makes the menu the callback; a later menu gets the friends already received.
    /// </summary>
    public void StartSystem(MainMenu mainMenu)
    {
        callback = mainMenu;
        if (paymentService == null)
        {
            paymentService = gameObject.AddComponent<UnibillPurchaseService>();
            paymentService.Init(DefaultPurchaseCallback.PurchaseMade, mainMenu, GlobalSetup.DeviceID);
        }
        else if (friends != null)
        {
            mainMenu.OnFriendsReceived();
        }
    }

    public void Init(WorldMapLogic worldMap)
    {
        callback = worldMap;
    }

    public bool IsAuthorized()
    {
        return LoginData != null && !string.IsNullOrEmpty(token);
    }

    public bool IsLoggedIn()
    {
        return HasCredintials();
    }

    public bool HasCredintials()
    {
        return LoginData != null && !string.IsNullOrEmpty(LoginData.email);
    }

    public string GetClientUid()
    {
        if (LoginData != null) return LoginData.uid;
        return paymentService != null ? paymentService.GetClientId() : null;
    }

    /// <summary>
    /// Sends an authorization and waits for the answer at most timeout seconds.
    /// </summary>
    internal IEnumerator Authorize(AuthRequest auth, float timeout, Action onSuccess, Action<string> onFail)
    {
        var request = new WWWRequest(auth, ServerAddress, null);
        // A WWW is never done in the frame it was sent: the caller (MainMenu.Start) goes on first.
        yield return null;
        DateTime start = DateTime.UtcNow;
        while (!request.isDone)
        {
            if ((DateTime.UtcNow - start).TotalSeconds > timeout)
            {
                onFail("Authorization timeout");
                yield break;
            }
            yield return null;
        }
        if (request.error != null)
        {
            onFail(request.error);
            yield break;
        }
        var data = WWWRequestEncoder.DecodeResponse<LoginData>(request);
        string previousUid = PlayerPrefs.GetString("auth_uid", string.Empty);
        LoginData = data;
        token = data.token;
        CurrentAuth = auth;
        myInfo = null;
        PlayerPrefs.SetString("auth_uid", data.uid);
        PlayerPrefs.Save();
        Debug.Log("Authorized as " + data.uid + " " + data.email);
        if (data.newAccount)
        {
            paymentService.OnFirstRun();
        }
        paymentService.OnAuthorized();
        onSuccess();
        yield return StartCoroutine(AfterAuthorization(previousUid != string.Empty && previousUid != data.uid));
    }

    /// <summary>
    /// Takes the server's ruby balance, friends and save, then tells the callback the save is ready.
    /// </summary>
    private IEnumerator AfterAuthorization(bool accountChanged)
    {
        yield return StartCoroutine(SendPostRequest(new GetWealthRequest(), request =>
        {
            if (GetUnreportedTransactionsCount() > 0) return;
            // A balance the server does not list is none (a new account has no rubies yet).
            WealthResponse rubies = WWWRequestEncoder.DecodeResponseArray<WealthResponse>(request).Find(w => w.type == WealthType.RUBIES.ToString());
            SetLocally(WealthType.RUBIES, rubies != null ? rubies.balance : 0);
        }));
        yield return StartCoroutine(SendPostRequest(new GetFriendsRequest(), request =>
        {
            var response = WWWRequestEncoder.DecodeResponse<GetFriendsResponse>(request);
            friends = response != null && response.friends != null ? response.friends : new List<FriendInfo>();
            if (ActiveCallback != null) ActiveCallback.OnFriendsReceived();
        }));
        bool conflict = false;
        yield return StartCoroutine(SyncSave(accountChanged, c => conflict = c));
        if (!pinging) StartCoroutine(PingLoop());
        if (ActiveCallback != null)
        {
            ActiveCallback.OnPaymentSystemInit();
            ActiveCallback.OnAuthorizationSuccessSaveReady();
            if (conflict) ActiveCallback.OnLoadFromBackup();
        }
    }

    public void Login(string email, string password, Action onSuccess, Action<string> onFail)
    {
        StartCoroutine(Authorize(new LoginRequest(email, password, GlobalSetup.DeviceID), paymentService.GetAuthTimeout(), onSuccess, onFail));
    }

    /// <summary>
    /// Gives the current (device) account an e-mail and password.
    /// </summary>
    public void Register(string email, string password, Action onSuccess, Action<string> onFail)
    {
        StartCoroutine(SendPostRequest(new RegisterRequest(email, password), request =>
        {
            LoginData.email = email;
            CurrentAuth = new LoginRequest(email, password, GlobalSetup.DeviceID);
            onSuccess();
        }, onFail));
    }

    /// <summary>
    /// Unlinks this device from its account and authorizes it again as a device of its own.
    /// </summary>
    public void Logout()
    {
        if (IsAuthorized())
        {
            StartCoroutine(SendPostRequest(new LogoutRequest(GlobalSetup.DeviceID), request => ReAuthorize(), error => ReAuthorize()));
            // The credentials go at once, as the menu redraws its screen right away.
            LoginData = null;
        }
        else
        {
            ReAuthorize();
        }
    }

    private void ReAuthorize()
    {
        LoginData = null;
        CurrentAuth = null;
        token = null;
        friends = null;
        myInfo = null;
        Ready = false;
        paymentService.Auth(GlobalSetup.DeviceID);
    }

    public bool OnAppQuit()
    {
        SaveCurrentState();
        Session.SaveProgressToServerIfNeeded();
        StatisticCollector.Flush();
        return true;
    }

    #endregion

    #region Requests

    /// <summary>
    /// Posts a request with the session token and waits for the answer; onFail (or the log) gets
    /// errors.
    /// </summary>
    internal IEnumerator SendPostRequest(Request request, Action<WWWRequest> onSuccess, Action<string> onFail = null)
    {
        var wwwRequest = new WWWRequest(request, ServerAddress, token);
        // As in Authorize: the caller (e.g. Session.SaveToServer) goes on before the answer is handled.
        yield return null;
        DateTime start = DateTime.UtcNow;
        while (!wwwRequest.isDone)
        {
            if ((DateTime.UtcNow - start).TotalSeconds > RequestTimeout)
            {
                Fail(request, "timeout", onFail);
                yield break;
            }
            yield return null;
        }
        if (wwwRequest.error != null)
        {
            Fail(request, wwwRequest.error, onFail);
            yield break;
        }
        try
        {
            onSuccess(wwwRequest);
        }
        catch (Exception e)
        {
            Debug.LogError("Error handling answer to " + request.url + ": " + e);
        }
    }

    private static void Fail(Request request, string error, Action<string> onFail)
    {
        Debug.LogWarning("Request " + request.url + " failed: " + error);
        if (onFail != null) onFail(error);
    }

    internal void Send(Request request, Action<WWWRequest> onSuccess = null, Action<string> onFail = null)
    {
        if (!IsAuthorized())
        {
            Fail(request, "not authorized", onFail);
            return;
        }
        StartCoroutine(SendPostRequest(request, onSuccess ?? (r => { }), onFail));
    }

    #endregion

    #region Wealth and lives

    private void LoadWealth()
    {
        foreach (WealthType type in Enum.GetValues(typeof(WealthType)))
        {
            wealth[type] = PlayerPrefs.GetInt("wealth_" + type, type == WealthType.LIVES ? RubySetup.MaxLives : 0);
        }
        foreach (var transaction in WWWRequestEncoder.Decode<List<Transaction>>(PlayerPrefs.GetString("wealth_transactions")) ?? new List<Transaction>())
        {
            saveTransactions.transactionQueue.Add(transaction);
        }
    }

    private void StoreWealth()
    {
        foreach (var kv in wealth)
        {
            PlayerPrefs.SetInt("wealth_" + kv.Key, kv.Value);
        }
        PlayerPrefs.SetString("wealth_transactions", WWWRequestEncoder.Encode(saveTransactions.transactionQueue));
        PlayerPrefs.Save();
    }

    public int Get(WealthType type)
    {
        int value;
        return wealth.TryGetValue(type, out value) ? value : 0;
    }

    /// <summary>
    /// Sets a balance; the difference is reported like any other change.
    /// </summary>
    public void Set(WealthType type, int value)
    {
        Add(type, value - Get(type), TransactionType.BonusIncome);
    }

    private void SetLocally(WealthType type, int value)
    {
        wealth[type] = value;
        StoreWealth();
        if (type == WealthType.RUBIES && ActiveCallback != null) ActiveCallback.OnRubiesChanged();
    }

    /// <summary>
    /// Changes a balance here and queues the change for the server.
    /// </summary>
    public void Add(WealthType type, int amount, TransactionType txType)
    {
        DateTime now = DateTime.UtcNow;
        saveTransactions.transactionQueue.Add(new Transaction(type, amount, txType, now));
        AddLocally(type, amount, txType, now);
    }

    /// <summary>
    /// Changes a balance here only (the server knows of it already or keeps no count of it); lives
    /// given back by the timer are queued for the server too, as it keeps no life timer.
    /// </summary>
    public void AddLocally(WealthType type, int amount, TransactionType txType, DateTime updateTime)
    {
        int newValue = Get(type) + amount;
        if (type == WealthType.LIVES && txType == TransactionType.LifeIncomeByTimer)
        {
            newValue = Mathf.Min(newValue, Mathf.Max(RubySetup.MaxLives, Get(type)));
            saveTransactions.transactionQueue.Add(new Transaction(type, newValue - Get(type), txType, updateTime));
        }
        wealth[type] = newValue;
        StoreWealth();
        if (paymentService != null)
        {
            paymentService.OnWealthChanged(type, newValue, amount, txType, updateTime);
        }
        if (type == WealthType.RUBIES && ActiveCallback != null)
        {
            ActiveCallback.OnRubiesChanged();
        }
    }

    public bool Consume(WealthType type, int amount, TransactionType txType)
    {
        if (Get(type) < amount) return false;
        Add(type, -amount, txType);
        if (type == WealthType.LIVES && txType == TransactionType.SpendLife) lifeSpent = true;
        return true;
    }

    /// <summary>
    /// Reports a change straight away (for balances the server keeps, like bonus rubies); onSuccess
    /// runs once the server has it.
    /// </summary>
    public void ReportConsume(WealthType type, int amount, int balance, TransactionType txType, Action onSuccess)
    {
        var transactions = new List<Transaction> { new Transaction(type, amount, txType, DateTime.UtcNow) };
        Send(new ReportTransactionsRequest(transactions), request => onSuccess());
    }

    /// <summary>
    /// Sends the queued transactions; they leave the queue once the server has them.
    /// </summary>
    public void ReportTransactions()
    {
        if (reporting || saveTransactions.transactionQueue.Count == 0 || !IsAuthorized()) return;
        reporting = true;
        var sent = new List<Transaction>(saveTransactions.transactionQueue);
        Send(new ReportTransactionsRequest(sent), request =>
        {
            foreach (var transaction in sent) saveTransactions.transactionQueue.Remove(transaction);
            StoreWealth();
            reporting = false;
        }, error => reporting = false);
    }

    public int GetUnreportedTransactionsCount()
    {
        return saveTransactions.GetUnreportedTransactionsCount();
    }

    public GetWealthRequest GetWealthRequest()
    {
        return new GetWealthRequest();
    }

    public void SaveCurrentState()
    {
        StoreWealth();
        ReportTransactions();
    }

    public bool IsLivesOk()
    {
        return IsPremiumAccount() || Get(WealthType.LIVES) > 0;
    }

    /// <summary>
    /// Gives back the life spent on the game just finished.
    /// </summary>
    public void ReturnLife()
    {
        if (!lifeSpent) return;
        lifeSpent = false;
        Add(WealthType.LIVES, 1, TransactionType.LifeGift);
    }

    public void NotifyWhenLivesFull(bool onlyWhenEmpty)
    {
        if (paymentService != null) paymentService.NotifyWhenLivesFull(onlyWhenEmpty);
    }

    public DateTime LastHeartIncrease
    {
        get
        {
            long ticks;
            return long.TryParse(PlayerPrefs.GetString("last_heart_increase"), out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.UtcNow;
        }
        set
        {
            PlayerPrefs.SetString("last_heart_increase", value.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }

    public void SetSecondsTilNextIncome(WealthType type, long seconds)
    {
        nextIncome[type] = DateTime.UtcNow.AddSeconds(Math.Max(0, seconds));
    }

    public int GetNextWealthUpdateDelay(WealthType type)
    {
        DateTime next;
        if (!nextIncome.TryGetValue(type, out next)) return 0;
        return Math.Max(0, (int)Math.Ceiling((next - DateTime.UtcNow).TotalSeconds));
    }

    public void RemoveNextIncome(WealthType type)
    {
        nextIncome.Remove(type);
    }

    private void Update()
    {
        foreach (var kv in new List<KeyValuePair<WealthType, DateTime>>(nextIncome))
        {
            if (kv.Value > DateTime.UtcNow) continue;
            nextIncome.Remove(kv.Key);
            if (kv.Key == WealthType.LIVES)
            {
                AddLocally(WealthType.LIVES, 1, TransactionType.LifeIncomeByTimer, kv.Value);
            }
            if (paymentService != null) paymentService.IncomeTimerEnded(kv.Key);
        }
    }

    public bool IsPremiumAccount()
    {
        return HasEnchant(WealthType.PREMIUM_ACCOUNT);
    }

    public bool HasEnchant(WealthType type)
    {
        return Get(type) > 0;
    }

    public void GiveEnchant(WealthType type)
    {
        if (HasEnchant(type)) return;
        SetLocally(type, 1);
        if (type == WealthType.PREMIUM_ACCOUNT)
        {
            PlayerPrefs.SetInt(ItemType.premium_account.ToString(), 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Pays rubies for a gold pack and gives its gold to the current campaign.
    /// </summary>
    public bool ConvertRubiesToGold(GoldPack goldPack)
    {
        var rate = RubySetup.GoldExchangeRatesDict[goldPack];
        var save = Session.sessionPlayer ?? Session.LoadSave(false);
        if (save == null || !Consume(WealthType.RUBIES, rate.Ruby, TransactionType.SpendRubies)) return false;
        save.AddGold(rate.Gold);
        save.NotifyGoldAndRubies();
        Session.SoftSave();
        SaveCurrentState();
        return true;
    }

    /// <summary>
    /// Pays rubies for stars of the current campaign (StarToRubyRatio rubies a star).
    /// </summary>
    public bool ConvertRubiesToStars(int rubies)
    {
        var save = Session.sessionPlayer ?? Session.LoadSave(false);
        if (save == null || rubies <= 0 || !Consume(WealthType.RUBIES, rubies, TransactionType.SpendRubies)) return false;
        save.AddBoughtStars(save.CurrentCampaign, Mathf.Max(1, rubies / RubySetup.StarToRubyRatio));
        Session.SoftSave();
        SaveCurrentState();
        return true;
    }

    #endregion

    #region Saves on the server

    /// <summary>
    /// Uploads a save. The server takes it when it still holds the save this one follows (or with
    /// overwrite); otherwise its newer save is kept as a backup here and the player may choose.
    /// </summary>
    internal void SaveProgressOnline(string data, string description, string hash, bool overwrite)
    {
        if (!IsAuthorized())
        {
            EnqueOnlineSave = true;
            return;
        }
        if (savingOnline)
        {
            pendingSaves.Enqueue(() => SaveProgressOnline(data, description, hash, overwrite));
            return;
        }
        StartCoroutine(SaveProgressCoroutine(data, description, hash, overwrite));
    }

    /// <summary>
    /// One upload at a time (each follows the one before); the saves waiting go next, in order.
    /// </summary>
    private IEnumerator SaveProgressCoroutine(string data, string description, string hash, bool overwrite)
    {
        savingOnline = true;
        string lastHash = PlayerPrefs.GetString("save_remote_hash");
        if (overwrite)
        {
            yield return StartCoroutine(SendPostRequest(new SaveInfoRequest(), request =>
            {
                var info = WWWRequestEncoder.DecodeResponse<SaveLogInfo>(request);
                lastHash = info != null ? info.saveHash : null;
            }));
        }
        var save = new SaveProgressRequest { data = data, desc = description, currentSaveHash = hash, lastSaveHash = lastHash, format = SessionPlayer.SaveFormat };
        yield return StartCoroutine(SendPostRequest(save, request =>
        {
            var state = WWWRequestEncoder.DecodeResponse<SaveProgressState>(request);
            PlayerPrefs.SetString("save_remote_hash", state.remoteSaveHash);
            PlayerPrefs.Save();
            EnqueOnlineSave = false;
        }, error =>
        {
            EnqueOnlineSave = true;
            if (error.Contains("conflict"))
            {
                pendingSaves.Clear();
                StartCoroutine(DownloadSave(true));
                if (ActiveCallback != null) ActiveCallback.OnLoadFromBackup();
            }
        }));
        savingOnline = false;
        if (pendingSaves.Count > 0)
        {
            pendingSaves.Dequeue()();
        }
    }

    /// <summary>
    /// After authorization: takes the server's save when this device's save has not changed since
    /// the last upload (or belongs to another account), uploads the local one when the server has
    /// none, and keeps both (the server's as a backup) when both changed.
    /// </summary>
    private IEnumerator SyncSave(bool accountChanged, Action<bool> conflict)
    {
        SaveLogInfo info = null;
        yield return StartCoroutine(SendPostRequest(new SaveInfoRequest(), request => info = WWWRequestEncoder.DecodeResponse<SaveLogInfo>(request)));
        string localHash = SessionPlayer.GetLocalHash("");
        string lastRemote = PlayerPrefs.GetString("save_remote_hash");
        bool hasLocal = !string.IsNullOrEmpty(localHash);
        bool serverEmpty = info == null || string.IsNullOrEmpty(info.saveHash);
        if (!serverEmpty && info.saveHash == localHash)
        {
            PlayerPrefs.SetString("save_remote_hash", info.saveHash);
            yield break;
        }
        // The server has none or still holds this device's last upload: the local changes go up.
        if (serverEmpty || info.saveHash == lastRemote && hasLocal && !accountChanged)
        {
            var save = hasLocal && !accountChanged ? Session.LoadSave(false) : null;
            if (save != null)
            {
                save.SaveProgress(true, false, false, false, false);
            }
            yield break;
        }
        if (!hasLocal || accountChanged || localHash == lastRemote)
        {
            yield return StartCoroutine(DownloadSave(false));
        }
        else
        {
            yield return StartCoroutine(DownloadSave(true));
            conflict(true);
        }
    }

    /// <summary>
    /// Fetches the server's save into the current save (the old one becomes a backup) or, with
    /// asBackup, into a backup only; the next upload follows it.
    /// </summary>
    private IEnumerator DownloadSave(bool asBackup)
    {
        yield return StartCoroutine(SendPostRequest(new LoadSaveRequest(), request =>
        {
            var answer = JObject.Parse(request.text);
            string data = (string)answer["data"];
            string hash = (string)answer["saveHash"];
            string description = (string)answer["description"];
            if (string.IsNullOrEmpty(data)) return;
            PlayerPrefs.SetString("save_remote_hash", hash);
            if (asBackup)
            {
                SessionPlayer.AddBackup(data, hash, "Server: " + description);
            }
            else
            {
                SessionPlayer.BackupCurrent();
                SessionPlayer.StoreRaw("", data, hash, description);
                Session.Save = null;
                Session.sessionPlayer = null;
                Debug.Log("Save taken from the server: " + description);
            }
        }));
    }

    #endregion

    #region Players, friends, gifts

    public FriendInfo GetMyInfo()
    {
        if (myInfo == null)
        {
            myInfo = new FriendInfo
            {
                uid = LoginData != null ? LoginData.uid : string.Empty,
                name = LoginData != null && !string.IsNullOrEmpty(LoginData.name) ? LoginData.name : "Player",
                photo = LoginData != null ? LoginData.photo : null,
                online = IsAuthorized()
            };
        }
        return myInfo;
    }

    public FriendInfo GetOpponentInfo()
    {
        return opponentInfo;
    }

    /// <summary>
    /// Friends are the players the server lists for this account.
    /// </summary>
    public bool IsFriendsSupported()
    {
        return IsAuthorized() && friends != null;
    }

    public List<FriendInfo> GetFriends()
    {
        return friends ?? new List<FriendInfo>();
    }

    public void GetPlayerInfo(Action<PlayerInfoResponse> onResponse)
    {
        Send(new PlayerInfoRequest(), request => onResponse(WWWRequestEncoder.DecodeResponse<PlayerInfoResponse>(request)));
    }

    public void GetFriendInfoResponse(FriendInfo friend, Action<FriendInfoResponse> onResponse)
    {
        Send(new GetFriendInfoRequest(friend.uid, paymentService.GetPartnerName()),
             request => onResponse(WWWRequestEncoder.DecodeResponse<FriendInfoResponse>(request)),
             error => onResponse(null));
    }

    public void SendGift(List<string> uids, GiftType giftType, Action<bool> done = null)
    {
        Send(new GiftRequest(uids, paymentService.GetPartnerName(), giftType),
             request =>
             {
                 // Gifts go out once a day: the next try waits for the gift timer.
                 LoginData.CanGiftsBeSentNow = false;
                 if (done != null) done(true);
             },
             error => { if (done != null) done(false); });
    }

    public void InviteFriends()
    {
        paymentService.InviteFriends();
    }

    /// <summary>
    /// Asks the server for gifts, bonuses and duel commands every PingInterval seconds.
    /// </summary>
    private IEnumerator PingLoop()
    {
        pinging = true;
        while (true)
        {
            SendPing(null);
            yield return new WaitForSeconds(PingInterval);
        }
    }

    /// <summary>
    /// Pings the server: gifts are received, bonuses credited and queued to be shown, a duel
    /// command kept.
    /// </summary>
    internal void SendPing(Action<PingResponse> onAnswer)
    {
        Send(new PingRequest(), request =>
        {
            var p = WWWRequestEncoder.DecodeResponse<PingResponse>(request);
            if (p == null) return;
            if (p.gifts != null)
            {
                foreach (var gift in p.gifts) paymentService.ProcessGift(gift);
            }
            if (p.bonuses != null && p.bonuses.Count > 0)
            {
                foreach (var bonus in p.bonuses) ReceiveBonus(bonus);
                ShowGiftsAndBonusesPopup();
            }
            if (p.command != null && !string.IsNullOrEmpty(p.command.gameId))
            {
                LastDuelCommand = p.command;
                // A challenger not in the friends list yet keeps what its invite told (Multiplayer).
                opponentInfo = GetFriends().Find(f => f.uid == p.command.friendUid) ?? (opponentInfo != null && opponentInfo.uid == p.command.friendUid ? opponentInfo : null);
                p.command.DoCommand();
            }
            if (onAnswer != null) onAnswer(p);
        });
    }

    /// <summary>
    /// Credits a bonus from the server, reports it taken, and queues it to be shown.
    /// </summary>
    private void ReceiveBonus(BonusResponse bonus)
    {
        switch (bonus.rewardType)
        {
            case RewardType.RUBIES:
                Add(WealthType.RUBIES, bonus.amount, TransactionType.BonusIncome);
                break;
            case RewardType.LIFE:
                AddLocally(WealthType.LIVES, bonus.amount, TransactionType.BonusIncome, DateTime.UtcNow);
                break;
            case RewardType.GOLD:
            case RewardType.STARS:
            case RewardType.ITEM:
                var save = Session.LoadSave(false);
                if (save == null) break;
                if (bonus.rewardType == RewardType.GOLD) save.BonusGold += bonus.amount;
                else if (bonus.rewardType == RewardType.STARS) save.AddBoughtStars(save.CurrentCampaign, bonus.amount);
                else save.CollectArtifactRaw(save.CreateArtifact((ArtifactKind)Enum.Parse(typeof(ArtifactKind), bonus.name), Mathf.Max(1, bonus.amount)), false);
                Session.SoftSave();
                break;
        }
        Send(new BonusRequest(bonus.id));
        if (LoginData != null) LoginData.bonuses.Add(bonus);
    }

    /// <summary>
    /// Shows the bonuses not yet shown, one popup after another; onClose runs after the last.
    /// </summary>
    public void ShowGiftsAndBonusesPopup(Action onClose = null)
    {
        if (LoginData == null || LoginData.bonuses.Count == 0)
        {
            if (onClose != null) onClose();
            return;
        }
        var bonuses = new List<BonusResponse>(LoginData.bonuses);
        LoginData.bonuses.Clear();
        ShowBonuses(bonuses, 0, onClose);
    }

    /// <summary>
    /// Queues the popup of one bonus; closing it frees the popup queue and queues the next.
    /// </summary>
    private static void ShowBonuses(List<BonusResponse> bonuses, int index, Action onClose)
    {
        if (index >= bonuses.Count)
        {
            if (onClose != null) onClose();
            return;
        }
        GuiBase.AddPopupQueue(() => ShowBonus(bonuses[index], () => { GuiBase.RunPopupQueue(); ShowBonuses(bonuses, index + 1, onClose); }));
    }

    private static void ShowBonus(BonusResponse bonus, Action next)
    {
        if (bonus.bonusType == BonusType.PER_DAY_CHAINED)
        {
            GuiBase.ShowDailyPopup(bonus, next);
            return;
        }
        switch (bonus.rewardType)
        {
            case RewardType.RUBIES: GuiBase.ShowBonusRubyPopup(bonus, next); break;
            case RewardType.GOLD: GuiBase.ShowBonusGoldPopup(bonus, next); break;
            case RewardType.STARS: GuiBase.ShowBonusStarsPopup(bonus, next); break;
            case RewardType.ITEM: GuiBase.ShowBonusArtifactPopup(bonus, next); break;
            case RewardType.LIFE: GuiBase.ShowBonusLifePopup(bonus, next); break;
        }
    }

    public void InventoryGive(Artifact artifact)
    {
        Send(new InventoryGiveRequest(artifact.ArtifactKind.ToString(), artifact.expireDate));
    }

    #endregion

    #region Games, chat, shares

    public void UpdateLastLevel(int levelIndex, Campaign campaign, bool win)
    {
        Send(new LevelDoneRequest(levelIndex, campaign, win));
    }

    /// <summary>
    /// Tells the server how the network game (or duel) ended.
    /// </summary>
    public void FinishMultiplayerGame(bool win)
    {
        if (LastDuelCommand != null)
        {
            Send(new GameStatusUpdateRequest(LastDuelCommand.gameId, win, "COMPLETE", "finish"));
            Send(new DuelFinish());
            LastDuelCommand = null;
        }
        opponentInfo = null;
    }

    public void GetChat(Action<List<ChatMsg>> onMessages)
    {
        string room = chatRoom;
        Send(new GetChatRequest(GetValue(chatPositions, room), room), request => onMessages(ReadChat(room, request)));
    }

    public void SendChat(string text, MsgType type, Action<List<ChatMsg>> onMessages, string room)
    {
        chatRoom = room;
        Send(new SendMessageRequest(GetValue(chatPositions, room), text, room, type), request => onMessages(ReadChat(room, request)));
    }

    private List<ChatMsg> ReadChat(string room, WWWRequest request)
    {
        var messages = WWWRequestEncoder.DecodeResponseArray<ChatMsg>(request);
        // A send and a poll may bring the same messages: those read already are dropped.
        messages.RemoveAll(message => message.id <= GetValue(chatPositions, room));
        foreach (var message in messages)
        {
            if (message.id > GetValue(chatPositions, room)) chatPositions[room] = message.id;
        }
        return messages;
    }

    private static int GetValue(Dictionary<string, int> dict, string key)
    {
        int value;
        return dict.TryGetValue(key, out value) ? value : 0;
    }

    public bool CanShare()
    {
        return PartnerSetup.CurrentPartnerConfig.CanShare && IsAuthorized();
    }

    public bool AutoShare()
    {
        return PartnerSetup.CurrentPartnerConfig.AutoShare && CanShare();
    }

    public string GetPartnerUrl()
    {
        return ServerAddress;
    }

    public string GetPartnerShareIcon()
    {
        return PartnerSetup.CurrentPartnerConfig.PartnerShareIcon;
    }

    public void ShareUnlock(MonsterKind monsterKind, bool automatic = false)
    {
        Share(ShareFunctions.GetShareObjectUnlockMonster(monsterKind), automatic);
    }

    public void ShareUnlock(SpellKind spellKind, bool automatic = false)
    {
        Share(ShareFunctions.GetShareObjectUnlockSpell(spellKind), automatic);
    }

    public void ShareUpgrade(MonsterKind monsterKind, int level, bool automatic = false)
    {
        Share(ShareFunctions.GetShareObjectUpgradeMonster(monsterKind, level), automatic);
    }

    public void ShareUpgrade(SpellKind spellKind, int level, bool automatic = false)
    {
        Share(ShareFunctions.GetShareObjectUpgradeSpell(spellKind, level), automatic);
    }

    public void ShareBonus(BonusResponse bonus, bool automatic)
    {
        Share(ShareFunctions.GetShareObjectBonus(bonus), automatic);
    }

    /// <summary>
    /// A share goes to the partner's share dialog; without a partner dialog the player declines.
    /// </summary>
    private void Share(ShareObject share, bool automatic)
    {
        if (share == null || !CanShare()) return;
        Debug.Log("Share " + share.type + (automatic ? " (auto)" : string.Empty) + ": " + share.title + " - no share dialog, declined");
        StatisticCollector.GenericEvent("share_declined_" + share.type);
    }

    #endregion
}
