/*
 * Derives a key from a password and salt with PasswordDeriveBytes, and encrypts or decrypts text
 * with Rijndael in CBC mode, using Base64 for the ciphertext. With a fixed salt and IV the output
 * is deterministic: identical arguments always produce identical text, which is what lets a caller
 * recompute a value and compare it. The static fields hold the activation state that
 * ActivationScreen writes after a successful check.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public static class KeyCipher
{
    public static string firstKeyPart;
    public static string secondKeyPart;
    public static string thirdKeyPart;
    public static string derivedKey;
    public static string primaryIv;
    public static string secondaryIv;
    public static bool isKeyValid;
    static KeyCipher()
    {
        primaryIv = "IV_PLACEHOLDER_1";
        secondaryIv = "IV_PLACEHOLDER_2";
    }
    /// <summary>
    /// Content is the plaintext, Code the password, and Salt and Invisible_String are read as ASCII
    /// for the salt and the IV. consta names the hash, int1 is the iteration count and int2 the key
    /// size in bits, so 256 yields a 32-byte key. The IV must be 16 bytes for Rijndael's default
    /// 128-bit block, or CreateEncryptor throws.
    /// </summary>
    public static string EncryptText(string Content, string Code, string Salt, string consta, int int1, string Invisible_String, int int2)
    {
        byte[] byte1 = Encoding.ASCII.GetBytes(Invisible_String);
        byte[] byte2 = Encoding.ASCII.GetBytes(Salt);
        byte[] byte3 = Encoding.UTF8.GetBytes(Content);
        PasswordDeriveBytes P = new PasswordDeriveBytes(Code, byte2, consta, int1);
        byte[] byte4 = P.GetBytes(int2 / 8);
        RijndaelManaged RijndaelManaged1 = new RijndaelManaged();
        RijndaelManaged1.Mode = CipherMode.CBC;
        ICryptoTransform ICryptoTransform1 = RijndaelManaged1.CreateEncryptor(byte4, byte1);
        MemoryStream MemoryStream1 = new MemoryStream();
        CryptoStream CryptoStream1 = new CryptoStream(MemoryStream1, ICryptoTransform1, CryptoStreamMode.Write);
        CryptoStream1.Write(byte3, 0, byte3.Length);
        // Writes the padded last block; without it the output would lose its final block.
        CryptoStream1.FlushFinalBlock();
        byte[] byte_final = MemoryStream1.ToArray();
        MemoryStream1.Close();
        CryptoStream1.Close();
        string string1 = Convert.ToBase64String(byte_final);
        string string_return = string1;
        return string_return;
    }
    /// <summary>
    /// Takes the same parameters as EncryptText and reverses it; a mismatch in any of them gives a
    /// padding exception or garbled text.
    /// </summary>
    public static string DecryptText(string Content, string Code, string Salt, string consta, int int1, string Invisible_String, int int2)
    {
        byte[] byte1 = Encoding.ASCII.GetBytes(Invisible_String);
        byte[] byte2 = Encoding.ASCII.GetBytes(Salt);
        byte[] byte3 = Convert.FromBase64String(Content);
        PasswordDeriveBytes Password1 = new PasswordDeriveBytes(Code, byte2, consta, int1);
        byte[] byte4 = Password1.GetBytes(int2 / 8);
        RijndaelManaged RijndaelManaged1 = new RijndaelManaged();
        RijndaelManaged1.Mode = CipherMode.CBC;
        ICryptoTransform ICryptoTransform1 = RijndaelManaged1.CreateDecryptor(byte4, byte1);
        MemoryStream MemoryStream1 = new MemoryStream(byte3);
        CryptoStream CryptoStream1 = new CryptoStream(MemoryStream1, ICryptoTransform1, CryptoStreamMode.Read);
        // The ciphertext is never shorter than the plaintext, so this buffer is large enough; only
        // the int_final bytes actually read are decoded.
        byte[] byte_final = new byte[byte3.Length];
        int int_final = CryptoStream1.Read(byte_final, 0, byte_final.Length);
        MemoryStream1.Close();
        CryptoStream1.Close();
        string string1 = Encoding.UTF8.GetString(byte_final, 0, int_final);
        string string_return = string1;
        return string_return;
    }
}
