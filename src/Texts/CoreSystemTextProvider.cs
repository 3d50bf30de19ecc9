/*
 * Registers the core system texts through the supplied callback. Each entry pairs a key with a
 * SystemTextInfo that holds a category, a display name, an English text and a Dutch text. Entries
 * with a "{1}" placeholder take a fifth argument that names the value filling it. The validation,
 * export and image-uploader texts go first, and the password-policy texts follow through a
 * separate helper.
 */
using System;
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Texts
{
    [Export(typeof(ISystemTextProvider))]
    class CoreSystemTextProvider : ISystemTextProvider
    {
        /// <summary>
        /// Shared category name for all password-policy texts, so they are grouped together.
        /// </summary>
        private const string PASSWORD_POLICY = "Password policy";

        public void RegisterTexts(Action<string, SystemTextInfo> addText)
        {
            // Keys follow the pattern "zenranix.platform.<message>". Each key is passed to addText
            // exactly once in this provider.
            addText("zenranix.platform.invalid_currency", new SystemTextInfo("Validation (server-side)", "Invalid currency", "This is not a valid currency value", "De opgegeven waarde is geen geldige valuta waarde"));
            addText("zenranix.platform.invalid_date", new SystemTextInfo("Validation (server-side)", "Invalid date", "This is no valid date", "De opgegeven waarde is geen geldige datum"));
            addText("zenranix.platform.invalid_float", new SystemTextInfo("Validation (server-side)", "Invalid float", "This value should be a number", "De opgegeven waarde mag alleen cijfers bevatten"));
            addText("zenranix.platform.invalid_integer", new SystemTextInfo("Validation (server-side)", "Invalid integer", "This value should be a number without fractions", "De opgegeven waarde moet een getal zonder decimalen zijn"));
            // 2147483648 is one above Int32.MaxValue and -2147483648 is Int32.MinValue, so these
            // two messages cover a 32-bit integer overflow in either direction.
            addText("zenranix.platform.integer_above_max", new SystemTextInfo("Validation (server-side)", "Integer above max", "This value should be smaller than 2147483648", "De opgegeven waarde moet kleiner zijn dan 2147483648"));
            addText("zenranix.platform.integer_below_min", new SystemTextInfo("Validation (server-side)", "Integer under min", "This value should be larger than -2147483648", "De opgegeven waarde moet groter zijn dan -2147483648"));
            // The long text reuses the integer wording word for word, since it only rejects
            // fractions and names no bound.
            addText("zenranix.platform.invalid_long", new SystemTextInfo("Validation (server-side)", "Invalid long", "This value should be a number without fractions", "De opgegeven waarde moet een getal zonder decimalen zijn"));
            // The fifth argument, "maximum number of rows", names what fills "{1}" in both the
            // English and the Dutch text.
            addText("zenranix.platform.export_max_rows_exceeded", new SystemTextInfo("Export to Excel/CSV", "Maximum number of rows exceeded", "Exporting more than {1} rows is not allowed. Please use search criteria to limit the number of rows.", "Het exporteren van meer dan {1} rijen is niet toegestaan. Gebruik zoekcriteria om het aantal rijen te limiteren.", "maximum number of rows"));
            addText("zenranix.platform.invalid_image_format", new SystemTextInfo("Image uploader", "Invalid image format", "The file '{1}' is not an image.", "Het bestand '{1}' is geen afbeelding.", "file name"));

            AddPasswordPolicyTexts(addText);
        }

        /// <summary>
        /// Adds one general invalid-password header plus one text per policy rule: length, digit,
        /// symbol, uppercase and lowercase. Mixed case in PasswordPolicySettings is reported as two
        /// separate texts, one for uppercase and one for lowercase.
        /// </summary>
        private static void AddPasswordPolicyTexts(Action<string, SystemTextInfo> addText)
        {
            addText("zenranix.platform.invalidPassword", new SystemTextInfo(PASSWORD_POLICY, "Invalid Password", "Password does not meet password policy criteria:", "Het wachtwoord voldoet niet aan het wachtwoordbeleid:"));
            // "{1}" receives the minimum password length.
            addText("zenranix.platform.passwordTooShort", new SystemTextInfo(PASSWORD_POLICY, "Password too short", "Password should be at least {1} characters.", "Het wachtwoord moet minimaal {1} karakters zijn.", "minimum password length"));
            addText("zenranix.platform.missingDigit", new SystemTextInfo(PASSWORD_POLICY, "Password requires digit", "Password should contain a digit.", "Het wachtwoord moet een cijfer bevatten."));
            // "{1}" receives the list of valid symbols.
            addText("zenranix.platform.missingSymbol", new SystemTextInfo(PASSWORD_POLICY, "Password requires symbol", "Password should contain at least one of the following symbols: {1}", "Het wachtwoord moet minimaal een van de volgende symbolen bevatten: {1}", "valid symbols"));
            addText("zenranix.platform.missingUppercase", new SystemTextInfo(PASSWORD_POLICY, "Password requires uppercase", "Password should contain an uppercase character.", "Het wachtwoord moet een hoofdletter bevatten."));
            addText("zenranix.platform.missingLowercase", new SystemTextInfo(PASSWORD_POLICY, "Password requires lowercase", "Password should contain a lowercase character.", "Het wachtwoord moet een kleine letter bevatten."));
        }
    }
}
