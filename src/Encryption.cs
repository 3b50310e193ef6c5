/// <summary>
/// Stable hashes of strings (the same on every run and platform, unlike string.GetHashCode).
/// </summary>
public static class Encryption
{
    /// <summary>
    /// 32-bit FNV-1a hash of the string's characters.
    /// </summary>
    public static int HashInt(string text)
    {
        unchecked
        {
            uint hash = 2166136261;
            if (text != null)
            {
                foreach (char c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }
            }
            return (int)hash;
        }
    }
}
