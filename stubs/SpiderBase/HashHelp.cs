// Stand-in for the outside SpiderBase library's hash helper, which no package registry serves.
using System;
using System.IO;
using System.Security.Cryptography;

namespace SpiderBase.Common
{
    public static class HashHelp
    {
        public static string GetSha1(byte[] data)
        {
            using (var sha1 = SHA1.Create())
            {
                return ToHex(sha1.ComputeHash(data));
            }
        }

        public static string GetSha1(Stream stream)
        {
            return HashWhole(SHA1.Create(), stream);
        }

        public static string GetMD5(Stream stream)
        {
            return HashWhole(MD5.Create(), stream);
        }

        /// <summary>
        /// Hashes the stream from its current position and leaves it at its end.
        /// </summary>
        static string HashWhole(HashAlgorithm algorithm, Stream stream)
        {
            using (algorithm)
            {
                return ToHex(algorithm.ComputeHash(stream));
            }
        }

        static string ToHex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }
}
