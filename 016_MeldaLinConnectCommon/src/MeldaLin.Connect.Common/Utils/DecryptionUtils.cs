using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace MeldaLin.Connect.Common.Utils;

public static class DecryptionUtils
{
    private const int IvLength = 16;

    /// <summary>
    /// Decrypts a Base64 text that was protected for this machine: with the Windows data protection (DPAPI,
    /// local machine scope) on Windows; elsewhere there is no machine store, and the text is only Base64-encoded.
    /// </summary>
    public static string DecryptString(string encryptedText)
    {
        if (string.IsNullOrEmpty(encryptedText))
        {
            return string.Empty;
        }

        var bytes = Convert.FromBase64String(encryptedText);
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            bytes = ProtectedData.Unprotect(bytes, null, DataProtectionScope.LocalMachine);
        }

        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Decrypts a Base64 text made of a 16-byte IV and an AES-CBC (PKCS7) cipher text, whose 256-bit key is
    /// the SHA-256 of <paramref name="key"/>.
    /// </summary>
    public static string DecryptStringWithAes(string key, string encryptedText)
    {
        if (string.IsNullOrEmpty(encryptedText))
        {
            return string.Empty;
        }

        var bytes = Convert.FromBase64String(encryptedText);
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
        aes.IV = bytes[..IvLength];
        return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(IvLength), aes.IV));
    }
}
