/*
 * Hashes text as UTF-8 with SHA-256 into 64 uppercase hex characters; null hashes the same as the
 * empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VallaLio.Seed.Cryptography
{
    public static class Crypto
    {
        public static string GetHash(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }
    }
}
