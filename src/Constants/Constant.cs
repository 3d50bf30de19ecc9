/*
 * Defines the constant document: a named model item holding a data type and a default value kept
 * as text, plus its document type and identifier. Check first limits the type to AllowedTypes and
 * only then parses the default value with the matching .NET TryParse rule, so each constant
 * reports at most one type or value error. ConstantDocumentType is exported through MEF as an
 * IDocumentType; it supplies the display metadata, builds ConstantIdentifier values from a module
 * and a name, and edits constants in a modal properties form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Constants
{
    [ModelClass("Constants", "Constant")]
    public class Constant : NamedDocument
    {
        /// <summary>
        /// The five types a constant may have; Check reports any other type as an error and skips
        /// the value check.
        /// </summary>
        public static readonly IList<DataType> AllowedTypes = new[] { DataType.Boolean, DataType.DateTime, DataType.Float, DataType.Integer, DataType.String }.ReadOnly();
        /// <summary>
        /// The String type is not parsed by IsValidValue, so a newly created constant passes
        /// CheckValue before a value is typed in.
        /// </summary>
        public Constant(FolderBase container, string name) : base(container, name)
        {
            DataType = DataType.String;
            DefaultValue = "";
        }

        /// <summary>
        /// Chains to the public constructor with a blank name, so the same type and value defaults
        /// apply; the attribute marks it as reached without a visible call.
        /// </summary>
        [UsedImplicitly]
        private Constant(FolderBase container) : this(container, "") {}

        [ModelProperty("DataType", RetentionType.RuntimeInterface)]
        public DataType DataType {
            get;
            set;
        }

        [ModelProperty("DefaultValue", RetentionType.MxId)]
        public string DefaultValue { get; set; }

        public ConstantIdentifier Identifier
        {
            // The cast holds because ConstantDocumentType.CreateIdentifier returns a
            // ConstantIdentifier built from the module's identifier and this name.
            get { return (ConstantIdentifier) DocumentType.CreateIdentifier(GetModule(), Name); }
        }

        public override void CollectUsages(Usages usages)
        {
            // Only the data type adds usages; the default value is plain text and refers to
            // nothing.
            DataType.CollectUsages(this, usages);
        }

        public override void Check(Problems problems)
        {
            base.Check(problems);
            // Returning right after the type error stops the value from also being parsed against
            // a type that IsValidValue does not know.
            if (!AllowedTypes.Contains(DataType))
            {
                problems.AddError("Invalid data type '{0}'.", DataType).At(this);
                return;
            }

            CheckValue(this, problems, DataType, DefaultValue);
        }

        /// <summary>
        /// Public and static, and it takes the object to report against, so other code can check a
        /// value for any data type and point the error at its own object.
        /// </summary>
        public static void CheckValue(IDocumentObject origin, Problems problems, DataType dataType, string value)
        {
            if (!IsValidValue(dataType, value))
                problems.AddError("Invalid {0} value: '{1}'.", dataType, value).At(origin);
        }

        private static bool IsValidValue(DataType dataType, string value)
        {
            // Parsing follows .NET TryParse rules. Boolean accepts "true" or "false" in any case.
            // Integer takes a 64-bit value, so a value like "9999999999" passes. Integer parses
            // with the current culture; Float parses with the invariant culture, so "1.5" is
            // valid on every machine.
            switch (dataType.Kind)
            {
                case DataTypeKind.Boolean:
                    bool tmpBool;
                    return bool.TryParse(value, out tmpBool);
                case DataTypeKind.Integer:
                    long tmpLong;
                    return long.TryParse(value, out tmpLong);
                case DataTypeKind.Float:
                    double tmpDouble;
                    return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble);
                case DataTypeKind.DateTime:
                    DateTime tmpDateTime;
                    // The "s" pattern is the sortable form: year-month-day, the letter T, then
                    // hours:minutes:seconds, with no fraction and no zone; any other layout fails.
                    return DateTime.TryParseExact(value, "s", null, DateTimeStyles.None, out tmpDateTime);
            }
            // String and every other kind not listed in the switch accept any text.
            return true;
        }

        public override string GetHelpPageName()
        {
            return "Constants";
        }
    }

    [Export(typeof(IDocumentType))]
    public class ConstantDocumentType : NamedDocumentType<Constant>
    {
        public override string Name
        {
            get { return "Constant"; }
        }

        public override Image Icon
        {
            get { return Properties.Resources.Constant; }
        }

        public override float Weight
        {
            get { return 7; }
        }

        public override string Category
        {
            get { return "Resources"; }
        }

        public override Identifier CreateIdentifier(IModule module, string name)
        {
            return new ConstantIdentifier(module.Identifier, name);
        }

        /// <summary>
        /// Together with HasModalEditor, a new constant opens straight into its modal properties
        /// editor.
        /// </summary>
        public override bool EditNewDocument
        {
            get { return true; }
        }

        protected override Control CreateEditor(Constant publishedWebService)
        {
            // Wraps a ConstantForm bound to the constant in the shared modal editor control; the
            // parameter is the constant being edited.
            return new ModalPropertiesEditorControl(publishedWebService, new ConstantForm(publishedWebService), null, null);
        }

        public override bool HasModalEditor
        {
            get { return true; }
        }

        protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<Constant> collector)
        {
            base.CollectFindDocumentColumns(collector);
            // Adds the data type and default value as columns after the base find columns.
            collector.Column("Data type", c => c.DataType.ToString())
                     .Column("Default value", c => c.DefaultValue);
        }
    }

    [UINameAttribute("Constant")]
    public class ConstantIdentifier : NamedDocumentIdentifier<ConstantIdentifier, Constant>
    {
        public ConstantIdentifier(ModuleIdentifier moduleId, string constantName) : base(moduleId, constantName)
        {
        }
    }
}
