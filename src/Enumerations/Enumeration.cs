/*
 * Models an enumeration document as an ordered list of EnumerationValue items. It provides list
 * editing, validation and Java proxy collection for that list. EnumerationDocumentType registers
 * the document kind for MEF discovery as an IDocumentType, supplies its modal editor, and builds
 * EnumerationIdentifier instances from a module identifier and a name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Enumerations
{
    [ModelClass("Enumerations", "Enumeration")]
    public class Enumeration : NamedDocument
    {
        private readonly List<EnumerationValue> values;

        /// <summary>
        /// Not called anywhere in this code; it passes a null container and an empty name through
        /// the constructor chain.
        /// </summary>
        [UsedImplicitly]
        private Enumeration() : this(null)
        {
        }

        public Enumeration(FolderBase container, string name) : base(container, name)
        {
            values = new List<EnumerationValue>();
        }

        private Enumeration(FolderBase container)
            : this(container, "")
        {
        }

        /// <summary>
        /// The live list is returned, so callers that change it bypass AddEnumValue and do not get
        /// the Container assignment.
        /// </summary>
        [ModelProperty("Values", RetentionType.Always, Mergeable = true)]
        public List<EnumerationValue> Values
        {
            get { return values; }
        }

        public string ValuesString
        {
            get
            {
                // Joins the captions in list order; for example, captions Red and Green give "Red,
                // Green", and an empty list gives an empty string.
                IEnumerable<string> enumValueNames = from enumValue in values select enumValue.Caption;
                return String.Join(", ", enumValueNames);
            }
        }

        public EnumerationIdentifier Identifier
        {
            // The cast holds when DocumentType is EnumerationDocumentType, whose CreateIdentifier
            // returns an EnumerationIdentifier.
            get { return (EnumerationIdentifier) DocumentType.CreateIdentifier(GetModule(), Name); }
        }

        internal void AddEnumValue(EnumerationValue enumValue)
        {
            values.Add(enumValue);
            enumValue.Container = this;
        }

        internal void RemoveEnumValue(EnumerationValue enumValue)
        {
            // Removes the first equal entry; a value that is not in the list is ignored.
            values.Remove(enumValue);
        }

        /// <summary>
        /// Precondition: the value is in the list and is not first. For example, in [A, B, C], C is
        /// at index 2; removing it gives [A, B], and inserting at 1 gives [A, C, B].
        /// </summary>
        internal void MoveEnumValueUp(EnumerationValue enumValue)
        {
            int index = values.IndexOf(enumValue);
            values.RemoveAt(index);
            values.Insert(index - 1, enumValue);
        }

        /// <summary>
        /// Precondition: the value is in the list and is not last. For example, in [A, B, C], A is
        /// at index 0; removing it gives [B, C], and inserting at 1 gives [B, A, C].
        /// </summary>
        internal void MoveEnumValueDown(EnumerationValue enumValue)
        {
            int index = values.IndexOf(enumValue);
            values.RemoveAt(index);
            values.Insert(index + 1, enumValue);
        }

        public EnumerationValue FindValue(string name)
        {
            // Names are matched with case-sensitive string equality, and the first match wins;
            // null is returned when none matches.
            return values.Find(value => value.Name == name);
        }

        public override void CollectUsages(Usages usages)
        {
            foreach (EnumerationValue value in values)
            {
                value.CollectUsages(usages);
            }
        }

        /// <summary>
        /// Base checks run first, then an error is added for an empty list, then each value runs
        /// its own checks. Names and captions are compared with InvariantCultureIgnoreCase, so
        /// "Open" and "open" collide. Repeated names add one error, while repeated captions add
        /// only one warning.
        /// </summary>
        public override void Check(Problems problems)
        {
            base.Check(problems);
            if (values.Count == 0)
            {
                problems.AddError("Missing enumeration values.").At(this);
            }

            // Check for duplicate values
            List<string> internalNames = new List<string>();
            List<string> captions = new List<string>();
            foreach (var value in values)
            {
                internalNames.Add(value.Name);
                captions.Add(value.Caption);
                value.Check(problems);
            }
            if (internalNames.Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase).Any())
            {
                problems.AddError("Duplicate enumeration values.").At(this);
            }
            
            
            if (captions.Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase).Any())
            {
                problems.AddWarning("Duplicate enumeration value captions.").At(this);
            }
        }

        public override void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
        {
            // Without proxies, an enumeration contributes no Java files at all.
            if (includeProxies)
            {
                javaFiles.Add(JavaFileKind.JavaProxy, ProxiesCode.GetProxiesFile(GetModule(), Name, true));
            }
        }

        public override string GetHelpPageName()
        {
            return "Enumerations";
        }
    }

    /// <summary>
    /// The Export attribute lets MEF composition find this type through the IDocumentType contract.
    /// </summary>
    [Export(typeof(IDocumentType))]
    public class EnumerationDocumentType : NamedDocumentType<Enumeration>
    {
        public override string Name
        {
            get { return "Enumeration"; }
        }

        public override Image Icon
        {
            get { return Resources.Enumeration; }
        }

        public override float Weight
        {
            get { return 3; }
        }

        public override string Category
        {
            get { return "Common"; }
        }

        public override Identifier CreateIdentifier(Core.IModule module, string name)
        {
            return new EnumerationIdentifier(module.Identifier, name);
        }

        public override bool EditNewDocument
        {
            get { return true; }
        }

        public override bool HasModalEditor
        {
            get { return true; }
        }

        protected override Control CreateEditor(Enumeration enumeration)
        {
            // The editor is made read-only or editable according to the owning module's IsEditable
            // flag.
            EnumerationForm enumerationPropertiesForm = new EnumerationForm(enumeration, enumeration.GetModule().IsEditable);
            return new ModalPropertiesEditorControl(enumeration, enumerationPropertiesForm, null);
        }

        protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<Enumeration> collector)
        {
            base.CollectFindDocumentColumns(collector);
            // Adds a "Values" column to document search results that shows the comma-joined
            // captions.
            collector.Column("Values", e => e.ValuesString);
        }
    }

    [UIName("Enumeration")]
    public class EnumerationIdentifier : NamedDocumentIdentifier<EnumerationIdentifier, Enumeration>
    {
        public EnumerationIdentifier(ModuleIdentifier moduleIdentifier, string enumerationName) : base(moduleIdentifier, enumerationName)
        {
        }
    }
}
