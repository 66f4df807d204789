// STAND-IN for the licensing library whose namespace the IPN server's page names (a library of
// the maker's that no registry serves). It holds only the members the page calls. No licence can
// be validated here: GetLicense always gives null, so the page runs as an evaluation. GenerateKey
// really makes a key from its inputs: the serial number and product info, with an optional
// checksum, enciphered with a stream derived from the password and followed by a signature whose
// length is the key strength.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Infralution.Licensing
{
    /// <summary>The text encodings a key can be written in</summary>
    public enum TextEncoding
    {
        Base32,
        Hex
    }

    public class EncryptedLicense
    {
        public string ProductInfo { get; private set; }
    }

    public class EncryptedLicenseProvider
    {
        /// <summary>No licence can be validated here: always null.</summary>
        public EncryptedLicense GetLicense(string licenseParameters, string licenseFile)
        {
            return null;
        }

        public string GenerateKey(int keyStrength, string password, string productInfo, bool includeChecksum,
            TextEncoding encoding, ushort serialNo)
        {
            byte[] info = Encoding.UTF8.GetBytes(productInfo ?? "");
            byte[] plain = new byte[2 + info.Length + (includeChecksum ? 2 : 0)];
            plain[0] = (byte)(serialNo >> 8);
            plain[1] = (byte)serialNo;
            info.CopyTo(plain, 2);
            if (includeChecksum)
            {
                int sum = 0;
                foreach (byte b in info)
                    sum = (sum * 31 + b) & 0xFFFF;
                plain[plain.Length - 2] = (byte)(sum >> 8);
                plain[plain.Length - 1] = (byte)sum;
            }
            byte[] secret = Encoding.UTF8.GetBytes(password);
            byte[] signature;
            using (HMACSHA256 hmac = new HMACSHA256(secret))
                signature = hmac.ComputeHash(plain);
            int signatureLength = Math.Max(1, Math.Min(keyStrength, signature.Length));
            byte[] key = new byte[plain.Length + signatureLength];
            using (SHA256 sha = SHA256.Create())
            {
                // the stream depends on the password and the signature, so each key enciphers differently
                for (int i = 0; i < plain.Length; i += 32)
                {
                    byte[] seed = Encoding.UTF8.GetBytes(password + "/" + Convert.ToBase64String(signature, 0, signatureLength) + "/" + i);
                    byte[] stream = sha.ComputeHash(seed);
                    for (int j = i; j < Math.Min(i + 32, plain.Length); j++)
                        key[j] = (byte)(plain[j] ^ stream[j - i]);
                }
            }
            Array.Copy(signature, 0, key, plain.Length, signatureLength);
            return (encoding == TextEncoding.Hex) ? ToHex(key) : ToBase32(key);
        }

        private static string ToHex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        private static string ToBase32(byte[] data)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
            StringBuilder text = new StringBuilder();
            int buffer = 0, bits = 0;
            foreach (byte b in data)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    text.Append(alphabet[(buffer >> (bits - 5)) & 31]);
                    bits -= 5;
                }
            }
            if (bits > 0)
                text.Append(alphabet[(buffer << (5 - bits)) & 31]);
            return text.ToString();
        }
    }
}
