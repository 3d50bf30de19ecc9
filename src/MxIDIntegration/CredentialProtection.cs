/*
 * Protects strings with Windows DPAPI under the current user's account, using a fixed extra
 * entropy. Encrypt returns the protected bytes as Base64, and Decrypt reverses both steps.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Zenranix.Modeler.MxIDIntegration
{
    public static class CredentialProtection
    {
        private static readonly byte[] aditionalEntropy = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");

        public static string Encrypt(string original)
        {
            var originalBytes = Encoding.UTF8.GetBytes(original);
            var protectedBytes = Protect(originalBytes);

            return Convert.ToBase64String(protectedBytes);
        }

        public static string Decrypt(string encryptedBase64)
        {
            var encryptedBytes = Convert.FromBase64String(encryptedBase64);
            var unprotectedBytes = Unprotect(encryptedBytes);

            return Encoding.UTF8.GetString(unprotectedBytes);
        }

        /// <summary>
        /// Only CryptographicException gives false; input that is not valid Base64 throws
        /// FormatException from Convert.FromBase64String, and that exception reaches the caller.
        /// </summary>
        public static bool CanDecrypt(string encryptedBase64)
        {
            try
            {
                Decrypt(encryptedBase64);
                return true;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        private static byte[] Protect(byte[] data)
        {
            // With CurrentUser scope, only the same Windows user can unprotect the data, and only
            // with the same entropy bytes.
            return ProtectedData.Protect(data, aditionalEntropy, DataProtectionScope.CurrentUser);
        }

        private static byte[] Unprotect(byte[] data)
        {
            return ProtectedData.Unprotect(data, aditionalEntropy, DataProtectionScope.CurrentUser);
        }
    }
}
