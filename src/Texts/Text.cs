/*
 * Keeps one caption in several languages as a list of Translation entries, each keyed by a
 * language code, inside an UndoAwareList. CurrentText reads and writes through the project's
 * active language. Its reads fall back to the default language and then en_US, wrapped in angle
 * brackets, and Get does the same lookup without brackets. Set updates the first matching entry or
 * appends a new one, and Move, Copy and Swap are built from Set and Delete. The IfEmpty and
 * IfNotEmpty methods share MessageIf to report problems per language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// Represents a caption for use in the user interface.
    /// </summary>
    [DebuggerDisplay("Text {CurrentText}")]
    [Zenranix.Modeler.Storage.ModelClass("Texts", "Text")]
    public class Text : Zenranix.Modeler.Common.DocumentObject<Zenranix.Modeler.Common.IDocumentObject>
    {
        public Text(Zenranix.Modeler.Common.IDocumentObject container)
            : base(container)
        {
            // Starts with an empty translation list; the Guid constructor chains here and sets the
            // ID afterwards.
            this.translations = new Utility.UndoAwareList<Translation>(this);
        }

        public Text(Zenranix.Modeler.Common.IDocumentObject container, Guid id)
            : this(container)
        {
            base.ID = id;
        }

        public Text(Zenranix.Modeler.Common.IDocumentObject container, String englishCaption)
            : base(container)
        {
            // A Translation with a non-empty code gets an ID derived from this Text's ID and the
            // code, so these IDs depend on the ID the base constructor gave this Text.
            this.Init(Utility.ObjectUtil.Singleton(new Translation(this, "en_US", englishCaption)));
        }

        public Text(Zenranix.Modeler.Common.IDocumentObject container, String englishCaption, String dutchCaption)
            : base(container)
        {
            List<Translation> defaultItems = new List<Translation>();
            defaultItems.Add(new Translation(this, "nl_NL", dutchCaption));
            defaultItems.Add(new Translation(this, "en_US", englishCaption));
            this.Init(defaultItems);
        }

        private void Init(IEnumerable<Translation> defaultItems)
        {
            this.translations = new Utility.UndoAwareList<Translation>(this, defaultItems);
        }

        /// <summary>
        /// Storage reads the live list through this property, while callers get a ReadOnlyList from
        /// Items instead.
        /// </summary>
        [Storage.ModelProperty("Items", Storage.RetentionType.ContainsReferences, Mergeable = true)]
        protected Utility.UndoAwareList<Translation> DbItems {
            get {
                return translations;
            }
        }

        public Zenranix.Modeler.Utility.ReadOnlyList<Translation> Items
        {
            get
            {
                return Modeler.Utility.EnumerableUtil.ReadOnly(translations);
            }
        }

        public String CurrentText
        {
            get
            {
                // Looks up the active language's code, or null when no language is active, with
                // angle-bracket fallback enabled.
                return this.GetInternal(Modeler.Utility.ObjectUtil.Apply(ModelerCore.Instance.Project.Settings.ActiveLanguage, delegate(Language l) { return l.Code; }, null), true);
            }
            set
            {
                // As in the getter, the code passed is null when there is no active language.
                this.Set(Modeler.Utility.ObjectUtil.Apply(ModelerCore.Instance.Project.Settings.ActiveLanguage, delegate(Language l) { return l.Code; }, null), value);
            }
        }

        /// <summary>
        /// A list of translations of one Text object. Each Translation is specific to a certain language.
        /// </summary>
        private Utility.UndoAwareList<Translation> translations;

        private void Add(String languageCode, String text)
        {
            this.translations.Add(new Translation(this, languageCode, text));
        }

        /// <summary>
        /// Returns an exact match first; otherwise the default-language entry, then en_US, then an
        /// empty string. Example: with de_DE absent and the default nl_NL holding "Rood", the
        /// result is "&lt;Rood&gt;" with brackets and "Rood" without; with no fallback entry at
        /// all, the bracketed result is "&lt;&gt;".
        /// </summary>
        private String GetInternal(String languageCode, bool placeDefaultTextBetweenAngleBrackets)
        {
            Translation t = this.FindTranslation(languageCode);
            if (t != null)
            {
                return t.Text;
            }

            String defaultLanguageCode = ModelerCore.Instance.Project.Settings.DefaultLanguageCode;
            t = FindTranslation(defaultLanguageCode) ?? FindTranslation("en_US");
            String s = (t == null ? "" : t.Text);

            if (!placeDefaultTextBetweenAngleBrackets)
            {
                return s;
            }

            return string.Format("<{0}>", s);
        }

        public String Get(String languageCode)
        {
            return this.GetInternal(languageCode, false);
        }

        /// <summary>
        /// Only the first entry with this code is updated; a code with no entry gets a new
        /// Translation appended.
        /// </summary>
        public void Set(String languageCode, String text)
        {
            Translation translation = this.FindTranslation(languageCode);
            if (translation == null)
            {
                this.Add(languageCode, text);
            }
            else
            {
                translation.Text = text;
            }
        }

        /// <summary>
        /// Renames a <see cref="Translation" /> of a <see cref="Text" /> to another language.
        /// </summary>
        /// <param name="srcCode">The original language code.</param>
        /// <param name="dstCode">The new language code of the <see cref="Translation" />.</param>
        public void Move(String srcCode, String dstCode)
        {
            // Copy runs first so the text is kept under the destination code; then every entry
            // with the source code is removed.
            this.Copy(srcCode, dstCode);
            this.Delete(srcCode);
        }

        public void Copy(String srcCode, String dstCode)
        {
            Translation t = FindTranslation(srcCode);
            // An absent source makes the destination absent too, so after Copy the destination
            // mirrors the source.
            if (t == null)
            {
                this.Delete(dstCode);
            }
            else
            {
                this.Set(dstCode, t.Text);
            }
        }

        /// <summary>
        /// Exchanges texts through a temporary code; for en_US "A" and nl_NL "B", the steps give
        /// TEMP "A", then en_US "B", then nl_NL "A".
        /// </summary>
        public void Swap(String code1, String code2)
        {
            this.Move(code1, "TEMP");
            this.Move(code2, code1);
            this.Move("TEMP", code2);
        }

        /// <summary>
        /// Deletes a <see cref="Translation" /> of a <see cref="Text" />.
        /// </summary>
        /// <param name="languageCode">The language of the <see cref="Translation" />.</param>
        public void Delete(String languageCode)
        {
            // Removes every entry with this code, not just the first.
            Utility.ListUtil.RemoveAll(this.translations, delegate(Translation t) { return t.LanguageCode == languageCode; });
        }

        public void Clear()
        {
            this.translations.Clear();
        }

        public Translation FindTranslation(String languageCode)
        {
            return this.translations.FirstOrDefault(t => t.LanguageCode == languageCode);
        }

        /// <summary>
        /// The copies are new Translation objects owned by this Text rather than the source's own
        /// entries. Existing entries are dropped first, so languages absent from the source end up
        /// absent here.
        /// </summary>
        public void MakeEqualTo(Text source)
        {
            this.translations.Clear();

            foreach (Translation t in source.Items)
            {
                this.translations.Add(new Translation(this, t.LanguageCode, t.Text));
            }
        }

        public void ErrorIfEmpty(Zenranix.Modeler.Common.Problems problems, Zenranix.Modeler.Common.IDocumentObject obj, String propertyName, String messageFormat, params object[] args)
        {
            this.MessageIf(true, true, problems, obj, propertyName, messageFormat, args);
        }

        public void WarningIfEmpty(Zenranix.Modeler.Common.Problems problems, Zenranix.Modeler.Common.IDocumentObject obj, String propertyName, String messageFormat, params object[] args)
        {
            this.MessageIf(true, false, problems, obj, propertyName, messageFormat, args);
        }

        public void ErrorIfNotEmpty(Zenranix.Modeler.Common.Problems problems, Zenranix.Modeler.Common.IDocumentObject obj, String propertyName, String messageFormat, params object[] args)
        {
            this.MessageIf(false, true, problems, obj, propertyName, messageFormat, args);
        }

        public void WarningIfNotEmpty(Zenranix.Modeler.Common.Problems problems, Zenranix.Modeler.Common.IDocumentObject obj, String propertyName, String messageFormat, params object[] args)
        {
            this.MessageIf(false, false, problems, obj, propertyName, messageFormat, args);
        }

        /// <summary>
        /// The empty flag chooses the condition: true reports languages whose translation is
        /// missing or empty, and false reports those with a non-empty one. The default language is
        /// checked whenever it is in the project's list, and other languages only when
        /// CheckCompleteness is set. A hit becomes an error only when isError is set and the
        /// language is the default; every other hit is a warning. Example: message "Empty caption"
        /// for a language described as "Dutch" reads "Empty caption. [Dutch]".
        /// </summary>
        private void MessageIf(bool empty, bool isError, 
            Zenranix.Modeler.Common.Problems problems, Zenranix.Modeler.Common.IDocumentObject obj, String propertyName, String messageFormat, params object[] args)
        {
            Zenranix.Modeler.Core.IProject project = ModelerCore.Instance.Project;

            foreach (Language l in project.Settings.Languages)
            {
                bool isDefaultLanguage = l.Code == project.Settings.DefaultLanguageCode;
                if (!isDefaultLanguage && !l.CheckCompleteness)
                {
                    continue;
                }

                Translation t = this.FindTranslation(l.Code);

                bool emptyCheck = empty ? (t == null || t.Text == "") : (t != null && t.Text != "");
                if (emptyCheck)
                {
                    // string.Format is skipped when no args are given, so braces in a plain
                    // message are left as they are.
                    String baseMessage = args.Length == 0 ? messageFormat : string.Format(messageFormat, args);
                    String errStr = String.Format("{0}. [{1}]", baseMessage, l.Description);
                    if (isError && isDefaultLanguage)
                    {
                        problems.AddError(errStr).AtProperty(obj, propertyName);
                    }
                    else
                    {
                        problems.AddWarning(errStr).AtProperty(obj, propertyName);
                    }
                }
            }
        }

        public Text SetEnglishAndDefault(String text)
        {
            this.Set("en_US", text);
            // The container must implement IHasContext or this cast throws. When the default
            // language is en_US, this second Set overwrites the same entry, and returning this
            // allows chaining.
            this.Set(((Projects.IHasContext)Container).GetProject().Settings.DefaultLanguageCode, text);
            return this;
        }
    }
}
