/*
 * Stores values in PlayerPrefs under the SHA-256 hex of their key, AES-CBC-encrypting key and
 * value together as Base64. Reading gives the default for a missing entry, bad Base64, failed
 * decryption or a plaintext that starts with another key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with the key name hashed and the value AES-encrypted (fixed key, Base64). The value
/// is stored together with its key name; one that no longer decrypts to it reads as the default.
/// </summary>
public static class SecurityPlayerPrefs
{
    private static readonly byte[] m_Key = SHA256.HashData(Encoding.UTF8.GetBytes("SecurityPlayerPrefs"));
    private static readonly byte[] m_IV = new byte[16];

    private static string HashKey(string key)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    public static void SetString(string key, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = m_Key;
            // For key "myCoin" and value "120" the plaintext is "myCoin|120"; the key inside lets
            // GetString reject a value copied under another key's name.
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(key + "|" + value), m_IV);
            PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(data));
        }
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string stored = PlayerPrefs.GetString(HashKey(key), string.Empty);
        if (string.IsNullOrEmpty(stored))
            return defaultValue;
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                string text = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(stored), m_IV));
                // Strips key.Length + 1 characters: "myCoin|" is 7, leaving "120".
                if (text.StartsWith(key + "|", StringComparison.Ordinal))
                    return text.Substring(key.Length + 1);
            }
        }
        catch (CryptographicException) { }
        catch (FormatException) { }
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        int value;
        // Passing null rather than defaultValue makes a missing entry fail TryParse and fall back
        // to the int default.
        return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
    }
}
