/*
 * Represents one locale a project can use for its texts, identified by a code such as "en_US". A
 * static table of predefined locales is built once from a language, country and code grid. Entries
 * in that table carry a readable description, while instances made through the reflection
 * constructor carry only the code and per-language options. Description always resolves back
 * through FromCode against that table. Each instance also stores optional custom date, time and
 * date-time format strings, where an empty string means no custom format, and GetCustomFormat
 * picks among them by DateFormat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.FormsDocumentTemplates;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.Texts
{
    [ModelClass("Texts", "Language")]
    [System.Diagnostics.DebuggerDisplay("Language {Code}")]
    [FocusObject]
    public class Language : DocumentObject<IProjectSettings>
    {
        /// <summary>
        /// Code of the English (United States) locale; SystemText seeds the English value of newly
        /// registered system texts under this code, and the predefined table uses it for its United
        /// States English row.
        /// </summary>
        public const string ENGLISH_LANGUAGE_CODE = "en_US";
        /// <summary>
        /// Code of the Dutch (Netherlands) locale; SystemText seeds the Dutch value of newly
        /// registered system texts under this code, and the predefined table uses it for its
        /// Netherlands Dutch row.
        /// </summary>
        public const string DUTCH_LANGUAGE_CODE = "nl_NL";
        /// <summary>
        /// Matches the name given to Code in its ModelProperty attribute, so callers can refer to
        /// that property by name.
        /// </summary>
        public const string CODE_PROPERTY_NAME = "Code";

        private const string DESCRIPTION_PROPERTY_NAME = "Description";

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public Language(IProjectSettings container, string code, string description)
            : base(container)
        {
            // Code and description go straight to the backing fields; code is the value FromCode,
            // IsDefault and IsRightToLeft compare against, so it must equal a predefined code for
            // Description to resolve.
            this.code = code;
            this.description = description;
            // New languages start with completeness checking off; only code in this assembly can
            // switch it on, since the setter is internal.
            this.CheckCompleteness = false;

            // Empty strings, not null, mark the absence of a custom format:
            // HasCustomDateAndOrTimeFormatting compares against "", so a null assigned later
            // through the public setters would count as a format being present.
            this.CustomDateFormat = "";
            this.CustomTimeFormat = "";
            this.CustomDateTimeFormat = "";
        }


        /// <summary>
        /// Reached through reflection rather than direct calls, as its attribute marks; it starts
        /// with empty code and description, so such an instance's own description field stays empty
        /// and Description has to fetch the text from the predefined table.
        /// </summary>
        [UsedImplicitly]
        private Language(ProjectSettings container)
            : this(container, "", "")
        { }

        #endregion

        #region Static initialization

        /// <summary>
        /// Runs once before the class is first used, so predefinedLanguages is filled before
        /// FromCode, Description or PredefinedLanguages can read it.
        /// </summary>
        static Language()
        {
            // Each row holds language name, country name and locale code, in that order; the first
            // two are joined into the description and the third becomes Code. Rows sharing a
            // language, such as the Arabic ones, differ only in country and code, and variants of
            // one country such as the two Japanese rows differ by a suffixed code.
            String[,] PREDEFINED_LANGUAGES = {
                                                 {"Albanian"                    , "Albania"                     , "sq_AL"},
                                                 {"Arabic"                      , "Algeria"                     , "ar_DZ"},
                                                 {"Arabic"                      , "Bahrain"                     , "ar_BH"},
                                                 {"Arabic"                      , "Egypt"                       , "ar_EG"},
                                                 {"Arabic"                      , "Iraq"                        , "ar_IQ"},
                                                 {"Arabic"                      , "Jordan"                      , "ar_JO"},
                                                 {"Arabic"                      , "Kuwait"                      , "ar_KW"},
                                                 {"Arabic"                      , "Lebanon"                     , "ar_LB"},
                                                 {"Arabic"                      , "Libya"                       , "ar_LY"},
                                                 {"Arabic"                      , "Morocco"                     , "ar_MA"},
                                                 {"Arabic"                      , "Oman"                        , "ar_OM"},
                                                 {"Arabic"                      , "Qatar"                       , "ar_QA"},
                                                 {"Arabic"                      , "Saudi Arabia"                , "ar_SA"},
                                                 {"Arabic"                      , "Sudan"                       , "ar_SD"},
                                                 {"Arabic"                      , "Syria"                       , "ar_SY"},
                                                 {"Arabic"                      , "Tunisia"                     , "ar_TN"},
                                                 {"Arabic"                      , "United Arab Emirates"        , "ar_AE"},
                                                 {"Arabic"                      , "Yemen"                       , "ar_YE"},
                                                 {"Belarusian"                  , "Belarus"                     , "be_BY"},
                                                 {"Bulgarian"                   , "Bulgaria"                    , "bg_BG"},
                                                 {"Catalan"                     , "Spain"                       , "ca_ES"},
                                                 {"Chinese (Simplified)"        , "China"                       , "zh_CN"},
                                                 {"Chinese (Simplified)"        , "Singapore"                   , "zh_SG"},
                                                 {"Chinese (Traditional)"       , "Hong Kong"                   , "zh_HK"},
                                                 {"Chinese (Traditional)"       , "Taiwan"                      , "zh_TW"},
                                                 {"Croatian"                    , "Croatia"                     , "hr_HR"},
                                                 {"Czech"                       , "Czech Republic"              , "cs_CZ"},
                                                 {"Danish"                      , "Denmark"                     , "da_DK"},
                                                 {"Dutch"                       , "Belgium"                     , "nl_BE"},
                                                 {"Dutch"                       , "Netherlands"                 , Language.DUTCH_LANGUAGE_CODE},
                                                 {"English"                     , "Australia"                   , "en_AU"},
                                                 {"English"                     , "Canada"                      , "en_CA"},
                                                 {"English"                     , "India"                       , "en_IN"},
                                                 {"English"                     , "Ireland"                     , "en_IE"},
                                                 {"English"                     , "Malta"                       , "en_MT"},
                                                 {"English"                     , "New Zealand"                 , "en_NZ"},
                                                 {"English"                     , "Philippines"                 , "en_PH"},
                                                 {"English"                     , "Singapore"                   , "en_SG"},
                                                 {"English"                     , "South Africa"                , "en_ZA"},
                                                 {"English"                     , "United Kingdom"              , "en_GB"},
                                                 {"English"                     , "United States"               , Language.ENGLISH_LANGUAGE_CODE},
                                                 {"Estonian"                    , "Estonia"                     , "et_EE"},
                                                 {"Finnish"                     , "Finland"                     , "fi_FI"},
                                                 {"French"                      , "Belgium"                     , "fr_BE"},
                                                 {"French"                      , "Canada"                      , "fr_CA"},
                                                 {"French"                      , "France"                      , "fr_FR"},
                                                 {"French"                      , "Luxembourg"                  , "fr_LU"},
                                                 {"French"                      , "Switzerland"                 , "fr_CH"},
                                                 {"German"                      , "Austria"                     , "de_AT"},
                                                 {"German"                      , "Germany"                     , "de_DE"},
                                                 {"German"                      , "Luxembourg"                  , "de_LU"},
                                                 {"German"                      , "Switzerland"                 , "de_CH"},
                                                 {"Greek"                       , "Cyprus"                      , "el_CY"},
                                                 {"Greek"                       , "Greece"                      , "el_GR"},
                                                 {"Hebrew"                      , "Israel"                      , "iw_IL"},
                                                 {"Hindi"                       , "India"                       , "hi_IN"},
                                                 {"Hungarian"                   , "Hungary"                     , "hu_HU"},
                                                 {"Icelandic"                   , "Iceland"                     , "is_IS"},
                                                 {"Indonesian"                  , "Indonesia"                   , "in_ID"},
                                                 {"Irish"                       , "Ireland"                     , "ga_IE"},
                                                 {"Italian"                     , "Italy"                       , "it_IT"},
                                                 {"Italian"                     , "Switzerland"                 , "it_CH"},
                                                 {"Japanese (Gregorian calendar)" , "Japan"                     , "ja_JP"},
                                                 {"Japanese (Imperial calendar)", "Japan"                       , "ja_JP_JP"},
                                                 {"Korean"                      , "South Korea"                 , "ko_KR"},
                                                 {"Latvian"                     , "Latvia"                      , "lv_LV"},
                                                 {"Lithuanian"                  , "Lithuania"                   , "lt_LT"},
                                                 {"Macedonian"                  , "Macedonia"                   , "mk_MK"},
                                                 {"Malay"                       , "Malaysia"                    , "ms_MY"},
                                                 {"Maltese"                     , "Malta"                       , "mt_MT"},
                                                 {"Norwegian (Bokmål)"          , "Norway"                      , "no_NO"},
                                                 {"Norwegian (Nynorsk)"         , "Norway"                      , "no_NO_NY"},
                                                 {"Polish"                      , "Poland"                      , "pl_PL"},
                                                 {"Portuguese"                  , "Brazil"                      , "pt_BR"},
                                                 {"Portuguese"                  , "Portugal"                    , "pt_PT"},
                                                 {"Romanian"                    , "Romania"                     , "ro_RO"},
                                                 {"Russian"                     , "Russia"                      , "ru_RU"},
                                                 {"Serbian (Cyrillic)"          , "Bosnia and Herzegovina"      , "sr_BA"},
                                                 {"Serbian (Cyrillic)"          , "Serbia and Montenegro"       , "sr_CS"},
                                                 {"Slovak"                      , "Slovakia"                    , "sk_SK"},
                                                 {"Slovenian"                   , "Slovenia"                    , "sl_SI"},
                                                 {"Spanish"                     , "Argentina"                   , "es_AR"},
                                                 {"Spanish"                     , "Bolivia"                     , "es_BO"},
                                                 {"Spanish"                     , "Chile"                       , "es_CL"},
                                                 {"Spanish"                     , "Colombia"                    , "es_CO"},
                                                 {"Spanish"                     , "Costa Rica"                  , "es_CR"},
                                                 {"Spanish"                     , "Dominican Republic"          , "es_DO"},
                                                 {"Spanish"                     , "Ecuador"                     , "es_EC"},
                                                 {"Spanish"                     , "El Salvador"                 , "es_SV"},
                                                 {"Spanish"                     , "Guatemala"                   , "es_GT"},
                                                 {"Spanish"                     , "Honduras"                    , "es_HN"},
                                                 {"Spanish"                     , "Mexico"                      , "es_MX"},
                                                 {"Spanish"                     , "Nicaragua"                   , "es_NI"},
                                                 {"Spanish"                     , "Panama"                      , "es_PA"},
                                                 {"Spanish"                     , "Paraguay"                    , "es_PY"},
                                                 {"Spanish"                     , "Peru"                        , "es_PE"},
                                                 {"Spanish"                     , "Puerto Rico"                 , "es_PR"},
                                                 {"Spanish"                     , "Spain"                       , "es_ES"},
                                                 {"Spanish"                     , "United States"               , "es_US"},
                                                 {"Spanish"                     , "Uruguay"                     , "es_UY"},
                                                 {"Spanish"                     , "Venezuela"                   , "es_VE"},
                                                 {"Swedish"                     , "Sweden"                      , "sv_SE"},
                                                 {"Thai (Western digits)"       , "Thailand"                    , "th_TH"},
                                                 {"Thai (Thai digits)"          , "Thailand"                    , "th_TH_TH"},
                                                 {"Turkish"                     , "Turkey"                      , "tr_TR"},
                                                 {"Ukrainian"                   , "Ukraine"                     , "uk_UA"},
                                                 {"Vietnamese"                  , "Vietnam"                     , "vi_VN"}
                                             };

            // Built here rather than at the field declaration because it needs the loop over the
            // grid below.
            predefinedLanguages = new List<Language>();
            // GetUpperBound(0) is the index of the last row, not the row count, hence <= rather
            // than <; for a grid of n rows it returns n - 1, so every row is visited exactly once.
            for (int i=0; i <= PREDEFINED_LANGUAGES.GetUpperBound(0); i++)
            {
                // For the row {"Dutch", "Belgium", "nl_BE"} this yields "Dutch, Belgium".
                string description = PREDEFINED_LANGUAGES[i,0] + ", " + PREDEFINED_LANGUAGES[i,1];
                // Table entries get a null container because they belong to no project; they exist
                // as lookup entries for FromCode and for listing through PredefinedLanguages.
                predefinedLanguages.Add(new Language(null, PREDEFINED_LANGUAGES[i,2], description));
            }
        }

        /// <summary>
        /// Assigned once by the static constructor and never replaced, as it is readonly; entries
        /// are only added during that constructor.
        /// </summary>
        private static readonly List<Language> predefinedLanguages;
        public static ReadOnlyList<Language> PredefinedLanguages
        {
            // Hands out the shared list through the ReadOnly() helper so callers receive a
            // ReadOnlyList type instead of the mutable List.
            get { return predefinedLanguages.ReadOnly(); }
        }

        #endregion

        /// <summary>
        /// Holds the locale code that FromCode, IsRightToLeft and IsDefault compare against.
        /// </summary>
        private string code;
        /// <summary>
        /// Filled only on predefined table entries; instances from the reflection constructor hold
        /// an empty string here, which is why Description never reads this field on itself.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// The setter is private, so outside code can change a language's code only by creating a
        /// new instance.
        /// </summary>
        [ModelProperty("Code", RetentionType.Identity)]
        public string Code
        {
            get { return code; }
            private set { code = value; }
        }

        [UINameProperty]
        [ModelProperty("Description", RetentionType.Ignore)]
        public string Description
        {
            get
            {
                // Looks up the predefined entry with the same code and returns its description, so
                // even an instance whose own field is empty shows, for example, "Dutch,
                // Netherlands" for nl_NL. This requires Code to match a table entry, since
                // FromCode returns null when none does. The property is marked
                // RetentionType.Ignore, unlike Code.
                var dummy = FromCode(code);
                return dummy.description;
            }
        }

        [ModelProperty("RightToLeft", RetentionType.Ignore)]
        protected bool IsRightToLeft
        {
            // True for every Arabic code (prefix "ar_", e.g. "ar_EG") and for Hebrew, which the
            // table lists as "iw_IL"; any other code, including an empty one, gives false. It
            // calls StartsWith on code, so code must not be null.
            get { return code.StartsWith("ar_") || code == "iw_IL"; }
        }

        public string DescriptionAndDefault
        {
            // Appends " (default)" when IsDefault holds, e.g. "English, United States (default)";
            // otherwise returns Description unchanged.
            get { return Description + (IsDefault ? " (default)" : ""); }
        }

        public bool IsDefault
        {
            get
            {
                // Reads the default from the owning project's settings on every call rather than
                // caching it, so a changed default shows up at once; the comparison is exact,
                // case-sensitive string equality.
                var project = GetProject();
                return project.Settings.DefaultLanguageCode == code;
            }
        }

        [ModelProperty("CheckCompleteness", RetentionType.Identity)]
        public bool CheckCompleteness { get; internal set; }

        /// <summary>
        /// Empty means no custom date format; GetCustomFormat returns this value for
        /// DateFormat.Date.
        /// </summary>
        [ModelProperty("CustomDateFormat", RetentionType.Identity)]
        public string CustomDateFormat { get; set; }

        /// <summary>
        /// Empty means no custom time format; GetCustomFormat returns this value for
        /// DateFormat.Time.
        /// </summary>
        [ModelProperty("CustomTimeFormat", RetentionType.Identity)]
        public string CustomTimeFormat { get; set; }

        /// <summary>
        /// Empty means no custom date-time format; GetCustomFormat returns this value for
        /// DateFormat.DateTime.
        /// </summary>
        [ModelProperty("CustomDateTimeFormat", RetentionType.Identity)]
        public string CustomDateTimeFormat { get; set; }

        internal bool HasCustomDateAndOrTimeFormatting()
        {
            // True as soon as any one of the three formats differs from "", e.g. only
            // CustomTimeFormat set to "HH:mm" gives true; all three empty gives false.
            return CustomDateFormat != "" || CustomTimeFormat != "" || CustomDateTimeFormat != "";
        }

        public static Language FromCode(string languageCode)
        {
            // Linear search over the predefined table by exact code; returns the first matching
            // entry, or null when no entry matches, as for null or for a bare "en".
            return predefinedLanguages.FirstOrDefault(language => language.Code == languageCode);
        }

        public string GetCustomFormat(DateFormat dateFormat, string customFormat)
        {
            // Date, Time and DateTime select this language's stored format, while Custom ignores
            // the language and returns the caller's customFormat. For a language with
            // CustomDateFormat "dd-MM-yyyy", Date yields "dd-MM-yyyy" while Custom with "yyyy"
            // yields "yyyy". The result is "" when the language defines no format of that kind.
            switch (dateFormat)
            {
                case DateFormat.Date:
                    return CustomDateFormat;
                case DateFormat.Time:
                    return CustomTimeFormat;
                case DateFormat.DateTime:
                    return CustomDateTimeFormat;
                case DateFormat.Custom:
                    return customFormat;
                default:
                    // Any DateFormat value outside the four handled ones, such as an integer cast
                    // to the enum, ends here.
                    throw new ArgumentOutOfRangeException("dateFormat");
            }
        }
    }
}
