using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Builds the password-policy tab page for one PasswordPolicySettings object. It adds one
    /// control per setting, each bound through Get/Set lambdas, so the controls read and write the
    /// object directly. The mixed-case and symbol options are followed by explanatory labels.
    /// </summary>
    internal class PassPolicyTab
    {
        private readonly PasswordPolicySettings passwordPolicySettings;

        public PassPolicyTab(PasswordPolicySettings passwordPolicySettings)
        {
            this.passwordPolicySettings = passwordPolicySettings;
        }

        public void CollectProperties(TabPageSpec tabPage)
        {
            // The lower bound of 1 keeps the editor from accepting a zero or negative minimum
            // length.
            tabPage.AddNumericUpDown("Minimum length", 1, Int32.MaxValue)
                .Get(() => passwordPolicySettings.MinimumLength)
                .Set(v => passwordPolicySettings.MinimumLength = v);
            // "Yes" maps to true and "No" to false for each boolean setting.
            tabPage.AddRadioButtonsBool("Require digit", "Yes", "No")
                .Get(() => passwordPolicySettings.RequireDigit)
                .Set(v => passwordPolicySettings.RequireDigit = v);
            tabPage.AddRadioButtonsBool("Require mixed case", "Yes", "No")
                .Get(() => passwordPolicySettings.RequireMixedCase)
                .Set(v => passwordPolicySettings.RequireMixedCase = v);
            tabPage.AddLabel("This requires the password to contain both lowercase and uppercase characters.");
            tabPage.AddRadioButtonsBool("Require symbol", "Yes", "No")
                .Get(() => passwordPolicySettings.RequireSymbol)
                .Set(v => passwordPolicySettings.RequireSymbol = v);
            // The explanation lists the SYMBOLS characters on a new line, joined by spaces through
            // Separated.
            tabPage.AddLabel("The following characters are considered symbols: " + Environment.NewLine + PasswordPolicySettings.SYMBOLS.Separated(" "));
        }
    }
}
