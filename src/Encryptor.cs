using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encoding of saved records and server fields: the text's UTF-8 bytes are XORed with a fixed key
/// and written as Base64, so the same text always gives the same result (encrypted names are used
/// as PlayerPrefs keys) and the result fits in PlayerPrefs and form fields.
/// </summary>
public static class Encryptor
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("k7#Qv2!pZ9&mWx4$");

    public static string Encrypt(string Text)
    {
        return Convert.ToBase64String(xor(Encoding.UTF8.GetBytes(Text)));
    }

    /// <summary>
    /// Reverses Encrypt. Text that is not Base64 throws a FormatException.
    /// </summary>
    public static string Decrypt(string Text)
    {
        return Encoding.UTF8.GetString(xor(Convert.FromBase64String(Text)));
    }

    /// <summary>
    /// The form of the site password sent to the server as p: the SHA-256 hash of its UTF-8
    /// bytes, in lower-case hex.
    /// </summary>
    public static string Encode(string Text)
    {
        byte[] hash;
        using (SHA256 sha = SHA256.Create())
        {
            hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Text));
        }
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// XOR with the key repeated over the data; applying it twice gives the data back.
    /// </summary>
    private static byte[] xor(byte[] data)
    {
        byte[] res = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            res[i] = (byte)(data[i] ^ key[i % key.Length]);
        }
        return res;
    }
}
