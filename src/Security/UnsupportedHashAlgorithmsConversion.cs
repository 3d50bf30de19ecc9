using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// One-time conversion that switches the project's hash algorithm to BCrypt whenever it is not
    /// one of the four listed types.
    /// </summary>
    internal class UnsupportedHashAlgorithmsConversion : IOneTimeConversion
    {
        private static readonly IEnumerable<HashAlgorithmType> AllowedHashAlgorithmTypes = ListUtil.New(
            HashAlgorithmType.BCrypt,
            HashAlgorithmType.SSHA256,
            HashAlgorithmType.SHA256,
            HashAlgorithmType.MD5); 

        public string Name
        {
            get { return "ConvertUnsupportedHashMethods"; }
        }

        public void Convert(IProject project)
        {
            // Contains is the LINQ extension here, a linear scan over the four types.
            if (!AllowedHashAlgorithmTypes.Contains(project.Settings.HashAlgorithm))
            {
                project.Settings.HashAlgorithm = HashAlgorithmType.BCrypt;

                // Clear admin password, now hashed with unsupported algorithm
                project.Security.OldAdminPasswordHash = "";
            }
        }
    }
}
