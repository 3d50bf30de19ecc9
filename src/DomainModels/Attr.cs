/*
 * Models one attribute of a domain-model entity: its name, type, string length, enumeration link,
 * documentation, date localization flag and a value that is either stored with a default or
 * calculated by a microflow. Most editable state sits in UndoAware fields, and the public setters
 * route changes through UndoManager.PropDo so they can be undone. Type, enumeration and name
 * changes also call RaiseApiChanged on the entity's container. Check, CollectUsages and CanWrite
 * validate and report on the attribute, while the context-menu and dialog methods let the user
 * pick a microflow, add validation rules or edit the attribute in a form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DateTime = System.DateTime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.DomainModels
{
	[UINameAttribute("Attribute")]
    [FocusObject]
    [ModelClassAttribute("DomainModels", "Attribute")]
    [DebuggerDisplay("Attribute '{name}'")]
    public class Attr : DocumentObject<IEntity>, IContextMenu, ICopyable, IDeletable, ICustomPropertiesProvider, IAttr
    {
        /// <summary>
        /// A new attribute starts at DEFAULT_LENGTH; a Length of UNLIMITED_LENGTH (0) is shown as
        /// "unlimited" by GridType, and SetType uses it for strings.
        /// </summary>
        public const int DEFAULT_LENGTH = 200;
        public const int UNLIMITED_LENGTH = 0;

        private static readonly NameConfig nameConfig = NameConfig.StrictMaxLength255;
        /// <summary>
        /// Full identifier strings matched against Identifier.ToString() in CanWrite; attributes
        /// listed here are reported as system attributes.
        /// </summary>
        private static readonly List<string> NON_WRITABLE_ATTRIBUTES = new List<string> { "System.FileDocument.HasContents", "System.Image.PublicThumbnailPath" };
        private static readonly Image microFlowIcon = Resources.microflow;
        private static readonly Image validationRuleIcon = Resources.check;
        /// <summary>
        /// The name is a plain field rather than UndoAware; Rename supplies its own do and undo
        /// delegates for it instead.
        /// </summary>
        private string name;
        private readonly UndoAware<int> _length;
        private readonly UndoAware<AttributeType> _type;
        private readonly UndoAware<EnumerationIdentifier> _enumerationId;
        private readonly UndoAware<string> _documentation;
        private readonly UndoAware<bool> _localizeDate;
        
        /// <summary>
        /// Holds either a StoredValue or a CalculatedValue; IsCalculated, CanWrite, SelectMicroflow
        /// and the default-value helpers all branch on which one it is.
        /// </summary>
        readonly UndoAware<ValueType> _value;

        public Attr(IEntity container, string name, AttributeType type = AttributeType.String)
            : base(container)
        {
            // Each attribute built here gets a fresh Guid; the public Guid setter can replace it
            // afterwards.
            Guid = Guid.NewGuid();
            this.name = name;
            // The initial value is a StoredValue holding the type's default default value, so a
            // new attribute is never calculated.
            var sv = new StoredValue(this, StoredValue.GetDefaultDefaultValue(type));
            _value = new UndoAware<ValueType>(this, sv);
            _length = new UndoAware<int>(this, DEFAULT_LENGTH);
            _type = new UndoAware<AttributeType>(this, type);
            _enumerationId = new UndoAware<EnumerationIdentifier>(this, null);
            _documentation = new UndoAware<string>(this, "");
            _localizeDate = new UndoAware<bool>(this, true);
        }

        /// <summary>
        /// Delegates with an empty name and the String type, so it gets the same defaults as the
        /// main constructor.
        /// </summary>
        [UsedImplicitly]
        private Attr(IEntity container)
            : this(container, "", AttributeType.String)
        {
        }

        [ModelPropertyAttribute("GUID", RetentionType.Essential, IsIdentifier = true)]
        public Guid Guid { get; set; }

        [ModelPropertyAttribute("Name", RetentionType.Essential)]
        public string Name
        {
            get
            {
                return name;
            }
            // The private setter skips undo, refactoring and API-change notification; UnsafeRename
            // is its only caller here.
            private set
            {
                name = value;
            }
        }

        /// <summary>
        /// Built from Identifier, so it combines the container entity's identifier with the current
        /// Name and changes after a rename.
        /// </summary>
        [UINameProperty]
        public string FullName
        {
            get
            {
                return Identifier.ToString();
            }
        }

        [ModelPropertyAttribute("Value", RetentionType.Essential)]
        public ValueType Value
        {
            get
            {
                return _value.Value;
            }
            // Assigns straight to the UndoAware field without its own PropDo; SelectMicroflow
            // wraps its assignments in one.
            set
            {
                _value.Value = value;
            }
        }

        /// <summary>
        /// Persisted form of Type; assigning through it skips the undo entry and the
        /// RaiseApiChanged call that the public Type setter adds.
        /// </summary>
        [ModelPropertyAttribute("Type", RetentionType.Essential)]
        private AttributeType TypeStorage
        {
            get
            {
                return _type.Value;
            }
            set
            {
                _type.Value = value;
            }
        }

        public AttributeType Type
        {
            get
            {
                return TypeStorage;
            }
            set
            {
                // The change is recorded under "type", and the same lambda tells the entity's
                // container that its API changed.
                UndoManager.PropDo(this, "type", () =>
                                                                    {
                                                                        TypeStorage = value;
                                                                        Container.Container.RaiseApiChanged();
                                                                    });
            }
        }

        [ModelPropertyAttribute("DefaultValue")]
        internal string OldDefaultValue { get; set; }

        [ModelPropertyAttribute("Microflow")]
        public MicroflowIdentifier OldMicroflowId { get; set; }

        /// <summary>
        /// Examples: a String of Length 0 gives "String (unlimited)", Length 200 gives "String
        /// (200)", an Enum linked to enumeration X gives "Enumeration 'X'", and any other type
        /// falls back to the enum member name.
        /// </summary>
        public string GridType
        {
            get
            {
                switch (Type)
                {
                    case AttributeType.Enum:
                        // Shows an empty name if EnumerationId is null, which Check reports as an
                        // error for Enum attributes.
                        return "Enumeration '" + (EnumerationId != null ? EnumerationId.Name : "") + "'";

                    case AttributeType.String:
                        var lengthString = Length == 0 ? "unlimited" : Length.ToString();
                        return "String (" + lengthString + ")";

                    default:
                        return Type.ToString();
                }
            }
        }

        /// <summary>
        /// Each branch goes through the undoable setters, so a String conversion makes two PropDo
        /// changes (type, then length) and an Enumeration conversion two as well. Integer maps to
        /// Long, not Integer, and any kind not listed throws InvalidOperationException.
        /// </summary>
        public void SetType(DataType type)
        {
            switch (type.Kind)
            {
                case DataTypeKind.Boolean:
                    Type = AttributeType.Boolean;
                    break;

                case DataTypeKind.DateTime:
                    Type = AttributeType.DateTime;
                    break;

                case DataTypeKind.Float:
                    Type = AttributeType.Float;
                    break;

                // The type is switched before the identifier is stored; both setters raise the
                // API-changed notification.
                case DataTypeKind.Enumeration:
                    Type = AttributeType.Enum;
                    EnumerationId = type.EnumerationId;
                    break;

                case DataTypeKind.Integer:
                    Type = AttributeType.Long;
                    break;

                case DataTypeKind.String:
                    Type = AttributeType.String;
                    Length = UNLIMITED_LENGTH;
                    break;

                case DataTypeKind.Binary:
                    Type = AttributeType.Binary;
                    break;

                default:
                    throw new InvalidOperationException(string.Format("Cannot convert datatype {0} to attribute type.", type));
            }
        }
        /// <summary>
        /// Zero means unlimited; Check reports any negative value as an error, but the setter
        /// itself accepts it.
        /// </summary>
        [ModelPropertyAttribute("Length", RetentionType.Essential)]
        public int Length
        {
            get
            {
                return _length.Value;
            }
            set
            {
                UndoManager.PropDo(this, "length", () => { _length.Value = value; });
            }
        }
        /// <summary>
        /// Persisted form of EnumerationId, following the same pattern as TypeStorage: no undo
        /// entry and no API notification.
        /// </summary>
        [ModelPropertyAttribute("Enumeration", RetentionType.Essential)]
        private EnumerationIdentifier EnumerationIdStorage
        {
            get { return _enumerationId.Value; }
            set { _enumerationId.Value = value; }
        }

        public EnumerationIdentifier EnumerationId
        {
            get
            {
                return EnumerationIdStorage;
            }
            set
            {
                UndoManager.PropDo(this, "enumeration", () =>
                                                                     {
                                                                         EnumerationIdStorage = value;
                                                                         Container.Container.RaiseApiChanged();
                                                                     });
            }
        }

        /// <summary>
        /// The getter resolves the stored identifier in this attribute's context; the setter stores
        /// the given enumeration's Identifier, with null as the fallback passed to Apply.
        /// </summary>
        public Enumeration Enumeration
        {
            get
            {
                return EnumerationId.ApplyResolve<Enumeration>(this);
            }
            set
            {
                EnumerationId = value.Apply(v => v.Identifier, null);
            }
        }

        public string Documentation
        {
            get
            {
                return _documentation.Value;
            }
            set
            {
                UndoManager.PropDo(this, "documentation", () => { _documentation.Value = value; });
            }
        }

        [ModelPropertyAttribute("LocalizeDate", RetentionType.Essential)]
        public bool LocalizeDate
        {
            get
            {
                return _localizeDate.Value;
            }
            set
            {
                UndoManager.PropDo(this, "localize", () => { _localizeDate.Value = value; });
            }
        }

        /// <summary>
        /// Rebuilt on every access from the container's identifier and the current Name, so it
        /// reflects renames immediately.
        /// </summary>
        public AttributeIdentifier Identifier
        {
            get
            {
                return new AttributeIdentifier(Container.Identifier, Name);
            }
        }

        public bool Editable
        {
            get
            {
                return Container.Editable;
            }
        }

        public string NameAndType
        {
            get { return string.Format("{0} ({1})", Name, GridType); }
        }

        /// <summary>
        /// Covers AutoNumber, Integer, Long and the decimal types Currency and Float, the same five
        /// types IsAggregatableType accepts.
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                return Type == AttributeType.AutoNumber ||
                       Type == AttributeType.Integer ||
                       Type == AttributeType.Long ||
                       IsDecimal;
            }
        }

        public bool IsDecimal
        {
            get { return Type == AttributeType.Currency || Type == AttributeType.Float; }
        }

        [OldStyleAttribute("Use IsCalculated or cast Value")]
        public MicroflowIdentifier MicroflowId
        {
            // Yields null whenever Value is a StoredValue.
            get { return (Value as CalculatedValue).Apply(c => c.MicroflowId, null); }
        }

        public bool IsCalculated
        {
            get { return Value is CalculatedValue; }
        }


        /// <summary>
        /// Passes the names of the container's attributes so Refactoring.Rename can detect clashes;
        /// the first delegate applies the new name and the second restores the old one, and both
        /// raise the API-changed notification.
        /// </summary>
        public bool Rename(ActionMode mode, string newName)
        {
            // Captured before any change so the undo delegate can put it back.
            var oldName = Name;
            return Refactoring.Rename(mode,
                this,
                nameConfig,
                oldName,
                newName,
                Container.GetAttributes(true, true, false).ConvertAll(a => a.Name),
                () =>
                {
                    name = newName;
                    Container.Container.RaiseApiChanged();
                },
                () =>
                {
                    name = oldName;
                    Container.Container.RaiseApiChanged();
                });
        }

        /// <summary>
        /// Changes the name with no clash check, no undo entry, no refactoring and no API-changed
        /// notification.
        /// </summary>
        public void UnsafeRename(string newName)
        {
            Name = newName;
        }

        /// <summary>
        /// Lazy iterator: it yields nothing for a non-Enum attribute, a null EnumerationId or an
        /// identifier that does not resolve.
        /// </summary>
        public IEnumerable<EnumerationValue> GetEnumerationValues()
        {
            if (Type == AttributeType.Enum && EnumerationId != null)
            {
                var enumeration = EnumerationId.Resolve<Enumeration>(this);
                if (enumeration != null)
                {
                    foreach (var enumValue in enumeration.Values)
                    {
                        yield return enumValue;
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan with an exact, case-sensitive comparison; returns false whenever
        /// GetEnumerationValues yields nothing.
        /// </summary>
        public bool HasEnumerationValue(string enumValueName)
        {
            foreach (var enumValue in GetEnumerationValues())
            {
                if (enumValue.Name == enumValueName)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool HasValidationRule()
        {
            // Matches rules by comparing their AttributeId with the freshly built Identifier, so
            // it depends on the current name.
            return Container.ValidationRules.Any(rule => rule.AttributeId.Equals(Identifier));
        }

        public static bool IsAggregatableType(AttributeType attrType)
        {
            switch (attrType)
            {
                case AttributeType.AutoNumber:
                case AttributeType.Currency:
                case AttributeType.Float:
                case AttributeType.Integer:
                case AttributeType.Long:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// The tests run in order and the first failure is returned; for example an attribute named
        /// "createdDate" fails as a system attribute whatever its type. Name comparisons are
        /// case-sensitive.
        /// </summary>
        public Result CanWrite()
        {
            if (Name == "createdDate" || Name == "changedDate")
            {
                return Result.Failure("is a system attribute");
            }
            if (Type == AttributeType.AutoNumber)
            {
                return Result.Failure("is an auto-generated number");
            }
            if (Value is CalculatedValue)
            {
                return Result.Failure("is calculated by a microflow");
            }
            // Compares the full identifier text, so only the exact listed entity-and-attribute
            // paths match.
            if (NON_WRITABLE_ATTRIBUTES.Contains(Identifier.ToString()))
            {
                return Result.Failure("is a system attribute");
            }
            return Result.Success();
        }

        public override string ToString()
        {
            return NameAndType;
        }

        /// <summary>
        /// Collects problems rather than throwing, so every applicable message is reported, and
        /// finishes by letting the value check itself.
        /// </summary>
        public void Check(Problems problems)
        {
            problems.CheckName(nameConfig, this, Name);

            if (Length < 0)
            {
                problems.AddError("Length should be greater than or equal to zero.").At(this);
            }

            if (Type == AttributeType.Enum && EnumerationId == null)
            {
                problems.AddError("Attribute is of type Enumeration but no enumeration is selected.").At(this);
            }

            // Only a warning, because changing Type away from Enum does not clear EnumerationId.
            if (Type != AttributeType.Enum && EnumerationId != null)
            {
                problems.AddWarning("An enumeration is selected even though the attribute is not of type Enumeration.").At(this);
            }

            // AutoNumber and Binary attributes are an error whenever the owning entity is not
            // persistable.
            if (Type == AttributeType.AutoNumber || Type == AttributeType.Binary)
            {
                if (!Container.Persistable)
                {
                    problems.AddError("Attributes of type {0} are not supported in entities that are not persistable.", Type).At(this);
                }
            }
            Value.Check(problems);
        }

        public void CollectUsages(Usages usages)
        {
            // Reports the value's own usages and then the enumeration reference, which may be null
            // for non-Enum attributes.
            Value.CollectUsages(usages);
            usages.AddUsage(this, EnumerationId);
        }

        public bool CanBeDeleted()
        {
            return true;
        }

        public void Delete()
        {
            Container.DeleteAttribute(this);
        }

        /// <summary>
        /// Accepts a date with hours, minutes and seconds, a date with hours and minutes, or a date
        /// alone, parsed with the invariant culture after trimming surrounding whitespace; any
        /// other text makes DateTime.ParseExact throw a FormatException.
        /// </summary>
        public static DateTime ParseDateTime(string value)
        {
            return DateTime.ParseExact(value.Trim(), new[]
                                                                {
                                                                    "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"
                                                                }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
        }

        /// <summary>
        /// Editable simply returns Container.Editable, so the microflow and validation-rule items
        /// share one condition; the go-to-microflow item appears only for a calculated value, the
        /// enumeration item for any Enum attribute, and the find-changes item always.
        /// </summary>
        public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            var items = new List<ToolStripItem>();
            if (Editable)
            {
                var calVal = Value as CalculatedValue;
                if (calVal != null)
                {
                    items.Add(ContextMenuGenerator.GetGoToItem("microflow", calVal.MicroflowId, calVal.Microflow, null));
                }
                items.Add(new ToolStripMenuItem("Select microflow...", microFlowIcon, SelectMicroflow));
            }
            if (Type == AttributeType.Enum)
            {
                items.Add(ContextMenuGenerator.GetGoToItem("enumeration", EnumerationId, EnumerationId.ApplyResolve<Enumeration>(this), null));
            }
            if (Container.Editable)
            {
                items.Add(new ToolStripMenuItem("Add validation rule", validationRuleIcon, (s, e) => AddValidationRule()));
            }

            items.Add(new ToolStripMenuItem("Find changes in microflows", null, (s, e) => FindChangesInMicroflows()));

            return items;
        }

        private void FindChangesInMicroflows()
        {
            // Fetches the member-changes query from the plugin registry, points it at this
            // attribute and runs it through the advanced find dialog.
            var query = PluginBase<FindQueryRegistry>.Instance.GetQuery<FindMemberChanges>();
            query.SetMember(this);
            FindAdvancedDialog.PerformSearch(query);
        }

        /// <summary>
        /// The rule is created before the dialog opens and is added to the container only when the
        /// editor returns OK, all inside one UndoManager.Do step.
        /// </summary>
        private void AddValidationRule()
        {
            var rule = new ValidationRule(this);
            UndoManager.Do(this, "add validation rule", () =>
            {
                using (var ruleEditor = new ValidationRuleEditor(rule))
                {
                    if (ruleEditor.ShowDialog() == DialogResult.OK)
                    {
                        Container.AddValidationRule(rule);
                    }
                }
            });
        }

        /// <summary>
        /// Prepares both kinds of value up front, reusing the current one of each kind where it
        /// exists. Cancelling leaves Value untouched; choosing no microflow falls back to the
        /// current StoredValue or a fresh one with the type's default; choosing a microflow sets it
        /// on the current or a new CalculatedValue.
        /// </summary>
        private void SelectMicroflow(object sender, EventArgs e)
        {
            var storedValue = Value as StoredValue ?? new StoredValue(this, StoredValue.GetDefaultDefaultValue(Type));
            var calculatedValue = Value as CalculatedValue ?? new CalculatedValue(this, null, true);
            var microflow = calculatedValue.MicroflowId.ApplyResolve<IMicroflow>(this);
            var result = CommonSelectors.SelectMicroflow(this, microflow, calculatedValue.GetParameters(), calculatedValue.GetReturnType(), ModuleCategory.SystemAndUser);
            if (!result.HasValue)
            {
                return;
            }
            var theSelectedMicroflow = result.Value;
            // Both branches run inside a single PropDo, so switching between stored and calculated
            // forms is one undoable change.
            UndoManager.PropDo(this, "microflow", () =>
            {
                if (theSelectedMicroflow == null)
                {
                    Value = storedValue;
                }
                else
                {
                    calculatedValue.Microflow = theSelectedMicroflow;
                    Value = calculatedValue;
                }
            });
        }

        public ICopyable GetCopy()
        {
            return Replicator.MakeCopy(this, null, typeof(IEntity));
        }
        /// <summary>
        /// The explicit interface member returns the same AttributeIdentifier as the public
        /// property.
        /// </summary>
        Identifier IIdentifiable.Identifier
        {
            get
            {
                return Identifier;
            }
        }

        public override string GetHelpPageName()
        {
            return "Attributes";
        }
        /// <summary>
        /// Shows AttributeForm inside a transaction whose description is "edit " followed by the
        /// attribute's type and name, and returns the result of ShowDialogInTransaction.
        /// </summary>
        internal bool Edit(bool isNew)
        {
            return new AttributeForm(this, isNew, false).ShowDialogInTransaction(this, "edit " + Description.TypeAndName(this, true, true));
        }

        /// <summary>
        /// The property grid is driven by an AttributeForm built with its last argument set to
        /// true, unlike the dialog in Edit.
        /// </summary>
        ICustomTypeDescriptor ICustomPropertiesProvider.GetCustomProperties()
        {
            return PropertiesControl.GetCustomTypeDescriptor(new AttributeForm(this, false, true), this);
        }

        /// <summary>
        /// These three helpers act only on a StoredValue: for a calculated attribute fixing and
        /// setting do nothing, and GetDefaultValue returns an empty string.
        /// </summary>
        [PublicAPI]
        public void FixDefaultValue()
        {
            var storedValue = Value as StoredValue;
            if (storedValue != null)
            {
                storedValue.FixDefaultValue();
            }
        }

        [PublicAPI]
        public string GetDefaultValue()
        {
            return (Value as StoredValue).Apply(sv => sv.DefaultValue, "");
        }

        [PublicAPI]
        public void SetDefaultValue(string value)
        {
            var storedValue = Value as StoredValue;
            if (storedValue != null)
            {
                storedValue.DefaultValue = value;
            }
        }
	}
}
