using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Zenranix.Modeler.Utility
{
    public static class HashUtil
    {
        /// <summary>
        /// One hash code for two, depending on their order.
        /// </summary>
        public static int Combine(int hashCode1, int hashCode2)
        {
            return new[] { hashCode1, hashCode2 }.Combine();
        }

        /// <summary>
        /// One hash code for several, depending on their order.
        /// </summary>
        public static int Combine(this int[] hashCodes)
        {
            unchecked
            {
                int hash = 17;
                foreach (var hashCode in hashCodes)
                    hash = hash * 31 + hashCode;
                return hash;
            }
        }

        /// <summary>
        /// "{MD5}" followed by the Base64 of the MD5 digest of the UTF-8 password.
        /// </summary>
        public static string CreateMD5Hash(string password)
        {
            using (var md5 = MD5.Create())
                return "{MD5}" + Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        /// <summary>
        /// "{SHA256}" followed by the Base64 of the SHA-256 digest of the UTF-8 password.
        /// </summary>
        public static string CreateSHA256Hash(string password)
        {
            return "{SHA256}" + Convert.ToBase64String(Sha256(Encoding.UTF8.GetBytes(password)));
        }

        /// <summary>
        /// Salted SHA-256: "{SSHA256}" followed by the Base64 of the digest of password and salt,
        /// with the random salt appended to the digest.
        /// </summary>
        public static string CreateSSHA256Hash(string password)
        {
            var salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return "{SSHA256}" + Convert.ToBase64String(SaltedSha256(password, salt).Concat(salt).ToArray());
        }

        /// <summary>
        /// Whether the password gives the salted hash: the salt is taken from behind the digest.
        /// </summary>
        public static bool VerifySSHA256Hash(string password, string hashedPassword)
        {
            var bytes = Convert.FromBase64String(hashedPassword.Substring("{SSHA256}".Length));
            const int digestLength = 32;
            var salt = bytes.Skip(digestLength).ToArray();
            return bytes.Take(digestLength).SequenceEqual(SaltedSha256(password, salt));
        }

        /// <summary>
        /// "{BCrypt}" followed by the BCrypt hash (with its own salt) of the password.
        /// </summary>
        public static string CreateBCryptHash(string password)
        {
            return "{BCrypt}" + BCrypt.Net.BCrypt.HashPassword(password);
        }

        public static bool VerifyBCryptHash(string password, string hashedPassword)
        {
            return BCrypt.Net.BCrypt.Verify(password, hashedPassword.Substring("{BCrypt}".Length));
        }

        private const int SaltLength = 8;

        private static byte[] SaltedSha256(string password, byte[] salt)
        {
            return Sha256(Encoding.UTF8.GetBytes(password).Concat(salt).ToArray());
        }

        private static byte[] Sha256(byte[] bytes)
        {
            using (var sha256 = SHA256.Create())
                return sha256.ComputeHash(bytes);
        }
    }
}
