/*
 * Stores one project-level translatable system text, identified by an internal key and holding a
 * multilingual Text whose ID is derived from the object's own ID. Its registered description
 * (category, item, default English and Dutch, placeholder parameters) is looked up lazily from
 * SystemTextCollection.AllSystemTexts by that key. Check uses it to warn about empty texts and to
 * validate placeholders against the parameter count.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Texts
{
    [ModelClass("Texts", "SystemText")]
    [FocusObject]
    public class SystemText : DocumentObject<SystemTextCollection>, IHasTexts
    {
        #region Model state

        private string internalKey;
        [ModelProperty("InternalKey", RetentionType.Identity)]
        public string InternalKey
        {
            get { return internalKey; }
            private set { internalKey = value; }
        }

        private Text textText;
        [ModelProperty("Text", RetentionType.Identity)]
        public Text TextText
        {
            get { return textText; }
            set { textText = value; }
        }
        #endregion

        #region Constructor
        internal SystemText(SystemTextCollection container, string internalKey, SystemTextInfo info = null)
            : base(container)
        {
            Validate.ArgumentNotNull(container, "container");
            // The ID is derived from the collection's ID and the key, and the Text's ID below is
            // derived in turn from this one, so ID must be set first.
            base.ID = GuidUtil.Create(container.ID, internalKey); 
            this.internalKey = internalKey;

            textText = new Text(this, GuidUtil.Create(this.ID, "Text"));

            // Seeds English and Dutch from the registered defaults; without info, as from the
            // reflection constructor, the text starts with no values.
            if (info != null)
            {
                textText.Set(Language.ENGLISH_LANGUAGE_CODE, info.English);
                textText.Set(Language.DUTCH_LANGUAGE_CODE, info.Dutch);
            }
        }


        [UsedImplicitly]
        private SystemText(SystemTextCollection container)
            : this(container, "", null)
        { }
        #endregion

        private SystemTextInfo systemTextInfo;
        public SystemTextInfo SystemTextInfo
        {
            // Looked up on first access and cached; the dictionary indexer throws
            // KeyNotFoundException if the key was never registered.
            get { return systemTextInfo ?? (systemTextInfo = SystemTextCollection.AllSystemTexts[internalKey]); }
        }

        public string CurrentText
        {
            get { return textText.CurrentText; }
            // Routes the change through UndoManager under the name "text" instead of writing
            // textText directly.
            set { UndoManager.PropDo(this, "text", () => textText.CurrentText = value); }
        }

        internal void Check(Problems problems)
        {
            textText.WarningIfEmpty(problems, this, "", "Empty system text for item {0} in category {1}", SystemTextInfo.Item, SystemTextInfo.Category);
            // Placeholders in the text are validated against the number of parameters the
            // registered info declares.
            MicroFlows.TextTemplate.CheckPlaceHolders(GetProject(), problems, this, TextText, SystemTextInfo.Parameters.Length);
        }

        public void CollectTexts(TextOccurrences occurrences)
        {
            occurrences.AddOccurrence(this, TextText);
        }
    }

}
