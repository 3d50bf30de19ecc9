/*
 * Edits a DataType property through a DataTypeControl limited to a given folder and set of kinds.
 * User edits in the control are written into the property and raise a value-changed notification.
 * Property values are pushed into the control with the change handler detached, so they do not
 * echo back. Equality and hashing combine base equality with the folder and the allowed-kinds
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common.DataTypes
{
    public sealed class DataTypeEditController : NormalEditController<DataType>
    {
        private readonly IList<DataTypeKind> allowedKinds;
        private readonly IFolder folderBase;
        private DataTypeControl control;

        public DataTypeEditController(IFolder folderBase, IList<DataTypeKind> allowedKinds)
            : base(true)
        {
            this.folderBase = folderBase;
            this.allowedKinds = allowedKinds;
        }

        protected override Control CreateEditControl()
        {
            // Stored here because the change handler and UpdateEditControl both use it, so
            // CreateEditControl must run before either.
            control = new DataTypeControl();
            // Starts as Unknown; the property's actual value arrives through UpdateEditControl.
            control.Init(folderBase, DataType.Unknown, allowedKinds);
            control.DataTypeChanged += control_DataTypeChanged;
            return control;
        }

        private void control_DataTypeChanged()
        {
            Property.SetValue(control.GetDataType());
            RaisePropertyValueChanged();
        }

        protected override void UpdateEditControl()
        {
            DataType dataType = Property.GetValue();
            // The control is only reset when its value differs, which avoids needless resets while
            // the user is editing.
            if (!control.GetDataType().Equals(dataType))
            {
                // Detached so SetDataType does not fire control_DataTypeChanged, which would write
                // the same value back and raise a spurious change.
                control.DataTypeChanged -= control_DataTypeChanged;
                control.SetDataType(dataType);
                control.DataTypeChanged += control_DataTypeChanged;
            }
            if (control.Enabled != Property.IsEditable)
                control.Enabled = Property.IsEditable;
        }

        public bool Equals(DataTypeEditController other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals calls tolerate null fields; a null field equals only
            // another null field.
            return base.Equals(other) && Equals(other.folderBase, folderBase) && Equals(other.allowedKinds, allowedKinds);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // For an object of another type, the cast yields null and the typed overload returns
            // false.
            return Equals(obj as DataTypeEditController);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                // The usual multiply-by-397-and-xor combining step; a null field contributes 0.
                result = (result * 397) ^ (folderBase != null ? folderBase.GetHashCode() : 0);
                result = (result * 397) ^ (allowedKinds != null ? allowedKinds.GetHashCode() : 0);
                return result;
            }
        }

        public static bool operator ==(DataTypeEditController left, DataTypeEditController right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(DataTypeEditController left, DataTypeEditController right)
        {
            return !Equals(left, right);
        }
    }
}
