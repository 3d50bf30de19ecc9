using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// One-time conversion that sets every PasswordPolicySettings in the project to minimum length
    /// 1, with no digit, mixed-case or symbol requirement. These values are not the defaults a new
    /// object gets (length 8).
    /// </summary>
    internal class ConvertPasswordPolicySettings : IOneTimeConversion
    {
        public string Name
        {
            get { return "ConvertPasswordPolicySettings"; }
        }

        public void Convert(IProject project)
        {
            foreach (var pps in project.GetAllStorageObjects<PasswordPolicySettings>())
            {
                pps.MinimumLength = 1;
                pps.RequireMixedCase = false;
                pps.RequireDigit = false;
                pps.RequireSymbol = false;
            }
        }
    }
}
