/// <summary>
/// Size of the images a partner's share dialog takes.
/// </summary>
public enum ShareImageSize
{
    Small,
    _100x100
}
