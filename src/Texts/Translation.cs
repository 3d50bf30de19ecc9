using System;
using System.Diagnostics;
using System.Linq;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// Represents a translation from a <see cref="Text" /> to another language.
    /// </summary>
    [Zenranix.Modeler.Storage.ModelClass("Texts", "Translation")]
    [DebuggerDisplay("Translation {LanguageCode}={Text}")]
    public class Translation : Zenranix.Modeler.Common.DocumentObject<Text>
    {
        /// <summary>
        /// The language code of the <see cref="Language" /> to which this translation belongs.
        /// </summary>
        private readonly Utility.UndoAware<String> _languageCode;

        /// <summary>
        /// The text that is displayed.
        /// </summary>
        private readonly Utility.UndoAware<String> _text;

        /// <summary>
        /// With an empty language code the ID is a fresh random Guid; otherwise it is derived from
        /// the text's ID and the language code, so it matches GetDeterministicID. A null container
        /// fails while the ID is computed, before the null check below runs.
        /// </summary>
        public Translation(Text container, String languageCode, String text) : base(container, languageCode == "" ? Guid.NewGuid() : Zenranix.Modeler.Storage.GuidUtil.Create(container.ID, languageCode))
        {
            Utility.Validate.ArgumentNotNull(container, "container");
            Utility.Validate.ArgumentNotNull(text, "text");

            this._languageCode = new Utility.UndoAware<String>(this, languageCode);
            this._text = new Utility.UndoAware<String>(this, text);
        }

        /// <summary>
        /// Used by storage when loading; the empty language code gives this instance a random ID
        /// until the stored values replace it.
        /// </summary>
        [Utility.UsedImplicitly]
        private Translation(Text container)
            : this(container, "", "")
        {
        }

        /// <summary>
        /// The language code of the <see cref="Language" /> to which this translation belongs.
        /// </summary>
        [Storage.ModelProperty("LanguageCode")]
        public String LanguageCode
        {
            get
            {
                return this._languageCode.Value;
            }
            protected set
            {
                this._languageCode.Value = value;
            }
        }

        /// <summary>
        /// The text that is displayed.
        /// </summary>
        [Storage.ModelProperty("Text")]
        public String Text
        {
            get
            {
                return this._text.Value;
            }
            set
            {
                // Null is rejected; use an empty string for a missing translation.
                Utility.Validate.ArgumentNotNull(value, "value");
                Utility.UndoManager.PropDo(this, "text", delegate
                {
                    this._text.Value = value;
                });
            }
        }

        /// <summary>
        /// The ID depends only on the container ID and the language code, so one text has at most
        /// one ID per language.
        /// </summary>
        public override System.Guid GetDeterministicID(System.Guid containerID, string context, string propertyName, string childTypeName, int index) {
            return Storage.GuidUtil.Create(containerID, LanguageCode);
        }
    }
}
