// Plain stand-in for the AES helper that ciphers activation QR codes. The key is part of a
// licence-like check and is not here: nothing encrypts, and no code decrypts (null).
public static class AES
{
    public static string AESEncrypt(string plain)
    {
        return null;
    }

    public static string AESDecrypt(string cipher)
    {
        return null;
    }
}
