using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Output is Base64 of a 32-byte salt, a 32-byte IV and then the ciphertext. Decrypt relies on that
/// exact layout.
/// </summary>
public static class StringCipher
{
    // This constant is used to determine the keysize of the encryption algorithm in bits.
    // We divide this by 8 within the code below to get the equivalent number of bytes.
    const int Keysize = 256;

    // This constant determines the number of iterations for the password bytes generation function.
    const int DerivationIterations = 1000;

    public static string Encrypt(string plainText, string passPhrase)
    {
        // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
        // so that the same Salt and IV values can be used when decrypting.  
        var saltStringBytes = Generate256BitsOfRandomEntropy();
        // Both values are fresh for each call, so the same text and passphrase give different
        // output every time.
        var ivStringBytes = Generate256BitsOfRandomEntropy();

        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // Decrypt must use the same passphrase, salt and iteration count. Changing
        // DerivationIterations or Keysize makes existing strings unreadable.
        var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);

        var keyBytes = password.GetBytes(Keysize / 8);

        var symmetricKey = new RijndaelManaged();
        // The block size is 256 bits as well, which is why the IV is 32 bytes. Rijndael with this
        // block size is not AES, so only these same settings can decrypt the output.
        symmetricKey.BlockSize = Keysize;
        symmetricKey.Mode = CipherMode.CBC;
        symmetricKey.Padding = PaddingMode.PKCS7;

        var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes);

        using(var memoryStream = new MemoryStream())
        {
            using(var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // Writes the final padded block before the stream is read.
                cryptoStream.FlushFinalBlock();

                var cipherTextBytes = saltStringBytes;
                // Example: a 5-byte text pads to one 32-byte block, giving 32 + 32 + 32 = 96 bytes
                // and 128 Base64 characters.
                cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
                cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();

                memoryStream.Close();
                cryptoStream.Close();

                return Convert.ToBase64String(cipherTextBytes);
            }
        }
    }

    public static string Decrypt(string cipherText, string passPhrase)
    {
        // Input that is not Base64 throws a FormatException.
        var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);

        // The first 32 bytes are the salt, the next 32 the IV, and the rest the ciphertext.
        var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
        var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
        var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

        var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
        var keyBytes = password.GetBytes(Keysize / 8);

        var symmetricKey = new RijndaelManaged();
        symmetricKey.BlockSize = Keysize;
        symmetricKey.Mode = CipherMode.CBC;
        symmetricKey.Padding = PaddingMode.PKCS7;

        using(var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
        {
            using(var memoryStream = new MemoryStream(cipherTextBytes))
            {
                using(var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // The ciphertext length is an upper bound on the plaintext. decryptedByteCount
                    // trims the unused tail.
                    var plainTextBytes = new byte[cipherTextBytes.Length];
                    var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                    memoryStream.Close();
                    cryptoStream.Close();

                    return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                }
            }
        }
    }

    static byte[] Generate256BitsOfRandomEntropy()
    {
        // 32 bytes from the cryptographic RNG, used for both the salt and the IV.
        var randomBytes = new byte[32];
        var rngCsp = new RNGCryptoServiceProvider();

        rngCsp.GetBytes(randomBytes);

        return randomBytes;
    }
}
