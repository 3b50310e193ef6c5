/// <summary>
/// Holds an error message together with its ErrorKind category.
/// </summary>
public class ErrorWithKind
{
    public string Message;
    public ErrorKind ErrorKind;
}
