using System.Collections.Generic;

/// <summary>
/// Для получения пинговки с duel информацией.
/// </summary>
public class PingRequest : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "ping";
        }
    }

    #endregion
}

/// <summary>
/// Reply to PingRequest, which can carry gifts, bonuses, a socket timeout and a duel command
/// together.
/// </summary>
public class PingResponse
{
    /// <summary>
    /// Координаты подарков и бонусов.
    /// </summary>
    public List<GiftResponse> gifts;
    
    /// <summary>
    /// Обновить/получить последний timeout по сокету.
    /// </summary>
    public int sl;
    
    /// <summary>
    /// Координаты подарков и бонусов.
    /// </summary>
    public List<BonusResponse> bonuses;
    
    /// <summary>
    /// Комманда полученная от сервера.
    /// </summary>
    public DuelCommand command;
}

/// <summary>
/// DoCommand does nothing by default, so a subclass acts only if it overrides it.
/// </summary>
public abstract class PingCommand
{
    public virtual void DoCommand()
    {
    }
}

/// <summary>
/// Комманда связанная с дуэлью. Приходит в пакете по сокету для ответа на дуэли.
/// </summary>
public class DuelCommand : PingCommand
{
    /// <summary>
    /// Идентификатор игры, за которым скрывается общая мультиплеерная сессия.
    /// </summary>
    public string gameId = string.Empty;
    
    /// <summary>
    /// duelStatus has no initializer, so it starts at the enum's zero value.
    /// </summary>
    public DuelStatus duelStatus;

    /// <summary>
    /// Мы хост для этой игры, если да то нам присылается набор монстров, который мы сами выбрали. 
    /// В противном случае набор монстров присылается хостом.
    /// </summary>
    public bool isHost;
    
    /// <summary>
    /// Уид друга, с которым идёт дуэль.
    /// </summary>
    public string friendUid;

    public override void DoCommand()
    {
    }
}
