/*
 * Settings for checking names: a maximum length and flags for spaces, reserved words, empty names
 * and everything. Three shared instances cover common cases. Their properties have public setters,
 * so changing one of these shared instances changes it for every caller that uses it.
 */
namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Sort of a struct.
    /// </summary>
    public sealed class NameConfig
    {
        public int MaxLength { get; set; }
        public bool AllowSpaces { get; set; }
        public bool AllowReservedWords { get; set; }
        public bool AllowEmpty { get; set; }
        public bool AllowEverything { get; set; }

        /// <summary>
        /// Every property keeps its default, so MaxLength is 0 and each Allow flag is false. What a
        /// zero length means is up to the code that reads it.
        /// </summary>
        private static readonly NameConfig strict = new NameConfig();
        private static readonly NameConfig strictMaxLength255 = new NameConfig() { MaxLength = 255 };
        private static readonly NameConfig allowReservedWordsConfig = new NameConfig() { AllowReservedWords = true };

        public static NameConfig Strict
        {
            get { return strict; }
        }

        ///<summary>
        ///Configuration for max-length field test.
        ///</summary>
        public static NameConfig StrictMaxLength255
        {
            get { return strictMaxLength255; }
        }

        ///<summary>
        ///Configuration for fields that allow reserved words.
        ///</summary>
        public static NameConfig AllowReservedWordsConfig
        {
            get { return allowReservedWordsConfig; }
        }
    }
}
