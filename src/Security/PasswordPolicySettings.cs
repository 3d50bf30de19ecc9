using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Project-security document object that holds the password policy. It has a minimum length and
    /// digit, mixed-case and symbol requirements. Each value is stored in an UndoAware wrapper that
    /// starts from the constants below. All four properties are modeler-only model properties.
    /// </summary>
    [ModelClass("Security", "PasswordPolicySettings")]
    public class PasswordPolicySettings : DocumentObject<ProjectSecurity>
    {
        private const int DEFAULT_MINIMUM_LENGTH = 8;
        private const bool DEFAULT_REQUIRE_CAPITAL = false;
        private const bool DEFAULT_REQUIRE_SPECIAL_CHARACTER = false;
        private const bool DEFAULT_REQUIRE_DIGIT = false;
        /// <summary>
        /// Also shown in the policy tab's symbol explanation.
        /// </summary>
        public const string SYMBOLS = "`~!@#$%^&*()-_=+[{]}\\|;:'\"<,>./?";

        private readonly UndoAware<int> _minimumLength;
        /// <summary>
        /// Backs RequireMixedCase, even though the field is named after capitals only.
        /// </summary>
        private readonly UndoAware<bool> _requireCapital;
        /// <summary>
        /// Backs RequireSymbol.
        /// </summary>
        private readonly UndoAware<bool> _requireSpecialCharacter;
        private readonly UndoAware<bool> _requireDigit;

        /// <summary>
        /// Each wrapper is created with this object as its owner and is seeded with its default. A
        /// new policy therefore requires length 8 and nothing else.
        /// </summary>
        public PasswordPolicySettings(ProjectSecurity container)
            : base(container)
        {
            _minimumLength = new UndoAware<int>(this, DEFAULT_MINIMUM_LENGTH);
            _requireCapital = new UndoAware<bool>(this, DEFAULT_REQUIRE_CAPITAL);
            _requireSpecialCharacter = new UndoAware<bool>(this, DEFAULT_REQUIRE_SPECIAL_CHARACTER);
            _requireDigit = new UndoAware<bool>(this, DEFAULT_REQUIRE_DIGIT);
        }

        [ModelProperty("MinimumLength", RetentionType.ModelerOnly)]
        public int MinimumLength { get { return _minimumLength.Value; } set { _minimumLength.Value = value; } }

        [ModelProperty("RequireMixedCase", RetentionType.ModelerOnly)]
        public bool RequireMixedCase { get { return _requireCapital.Value; } set { _requireCapital.Value = value; } }

        [ModelProperty("RequireSymbol", RetentionType.ModelerOnly)]
        public bool RequireSymbol { get { return _requireSpecialCharacter.Value; } set { _requireSpecialCharacter.Value = value; } }
        
        [ModelProperty("RequireDigit", RetentionType.ModelerOnly)]
        public bool RequireDigit { get { return _requireDigit.Value; } set { _requireDigit.Value = value; } }
    }
}
