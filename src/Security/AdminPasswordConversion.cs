using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// One-time conversion that sets the project's admin password from the stored old hash. If the
    /// old hash verifies against "1", the password becomes "1"; otherwise it becomes an empty
    /// string. The hash type is read from a braced prefix, and verification then goes to the
    /// matching HashUtil method.
    /// </summary>
    class AdminPasswordConversion : IOneTimeConversion
    {
        public string Name
        {
            get { return "AdminPasswordConversion"; }
        }

        public void Convert(IProject project)
        {
            IProjectSecurity security = project.Security;
            // The IsNullOrEmpty check runs first, so GetHashAlgorithm never calls StartsWith on a
            // null string.
            if (!string.IsNullOrEmpty(security.OldAdminPasswordHash) && VerifyHashedPassword("1", security.OldAdminPasswordHash))
            {
                security.AdminPassword = "1";
            }
            else
            {
                security.AdminPassword = "";
            }
        }

        /// <summary>
        /// Returns null for any hash without one of the four known prefixes. "{SHA256}" and
        /// "{SSHA256}" differ at their second character, so the order of the checks does not
        /// matter.
        /// </summary>
        private static HashAlgorithmType? GetHashAlgorithm(string hashedPassword)
        {
            if (hashedPassword.StartsWith("{MD5}"))
            {
                return HashAlgorithmType.MD5;
            }
            if (hashedPassword.StartsWith("{SHA256}"))
            {
                return HashAlgorithmType.SHA256;
            }
            if (hashedPassword.StartsWith("{BCrypt}"))
            {
                return HashAlgorithmType.BCrypt;
            }
            if (hashedPassword.StartsWith("{SSHA256}"))
            {
                return HashAlgorithmType.SSHA256;
            }
            return null;
        }

        private static bool VerifyHashedPassword(string password, string hashedPassword)
        {
            switch (GetHashAlgorithm(hashedPassword))
            {
                case HashAlgorithmType.MD5:
                    // The stored hash starts with "{MD5}", so this equality only holds if
                    // CreateMD5Hash returns the same prefixed form.
                    return HashUtil.CreateMD5Hash(password) == hashedPassword;
                case HashAlgorithmType.SHA256:
                    return HashUtil.CreateSHA256Hash(password) == hashedPassword;
                case HashAlgorithmType.SSHA256:
                    return HashUtil.VerifySSHA256Hash(password, hashedPassword);
                case HashAlgorithmType.BCrypt:
                    return HashUtil.VerifyBCryptHash(password, hashedPassword);
                // An unrecognized prefix (null algorithm) counts as a failed match, which leads to
                // an empty admin password.
                default:
                    return false;
            }
        }
    }
}
