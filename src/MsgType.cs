/// <summary>
/// Kind of a chat message: a plain message, a join notice, or a game event posted to the room.
/// </summary>
public enum MsgType
{
    Msg,
    Join,
    MGame,
    GArt,
    LWin,
    CDone,
    UUnlock,
    SUnlock,
    BUnlock
}
