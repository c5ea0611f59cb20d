using System.Text;

public static class EncryptorDecryptor
{
    const int key = 129;

    /// <summary>
    /// XOR with one key, so the same call encodes a save text and decodes it again.
    /// </summary>
    public static string EncryptDecrypt(string text)
    {
        var result = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            result.Append((char)(c ^ key));
        }
        return result.ToString();
    }
}
