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
        /// Hashes the whole stream from its start and leaves it rewound, so that the caller can
        /// read it again from byte 0.
        /// </summary>
        static string HashWhole(HashAlgorithm algorithm, Stream stream)
        {
            using (algorithm)
            {
                stream.Position = 0;
                byte[] hash = algorithm.ComputeHash(stream);
                stream.Position = 0;
                return ToHex(hash);
            }
        }

        static string ToHex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }
}
