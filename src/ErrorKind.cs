/// <summary>
/// Severity of an entry in Session's error log.
/// </summary>
public enum ErrorKind
{
    Debug,
    Warning,
    Error,
    Fatal
}
