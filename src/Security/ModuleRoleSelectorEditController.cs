/*
 * Edit controller that binds a property holding module role identifiers to a
 * ModuleRoleSelectorControl for one module. Changes made in the control are written to the
 * property and announced. UpdateEditControl copies the property back into the control only when
 * the two sets differ, and matches the control's enabled state to the property's editability.
 * Equality and hashing use the base state, the module and the height.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
    public class ModuleRoleSelectorEditController : NormalEditController<IEnumerable<ModuleRoleIdentifier>>
    {
        private ModuleRoleSelectorControl control;
        private readonly IModule module;
        private readonly int height;
        private readonly bool editable;

        public ModuleRoleSelectorEditController(IModule module, int height, bool editable)
            : base(false)
        {
            this.module = module;
            this.height = height;
            this.editable = editable;
        }

        /// <summary>
        /// The control is created here, so the control field stays null until the base class asks
        /// for it.
        /// </summary>
        protected override Control CreateEditControl()
        {
            control = new ModuleRoleSelectorControl();
            control.Init(module, null, editable);
            control.Height = height;
            control.SelectionChanged += control_SelectionChanged;
            return control;
        }

        private void control_SelectionChanged()
        {
            Property.SetValue(control.Selection);
            RaisePropertyValueChanged();
        }

        protected override void UpdateEditControl()
        {
            List<ModuleRoleIdentifier> selection = Property.GetValue().ToList();
            // Compared without regard to order, so a selection that is equal but reordered does
            // not rewrite the control.
            if (!selection.UnorderedEquals(control.Selection))
            {
                // The handler is detached while the selection is set, so loading the property's
                // value does not write it straight back and raise a change.
                control.SelectionChanged -= control_SelectionChanged;
                control.SetSelection(selection);
                control.SelectionChanged += control_SelectionChanged;
            }
            if (control.Enabled != Property.IsEditable) control.Enabled = Property.IsEditable;
        }

        public bool Equals(ModuleRoleSelectorEditController other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The editable flag is not part of equality, so two controllers that differ only in it
            // count as equal.
            return base.Equals(other) && Equals(other.module, module) && other.height == height;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as ModuleRoleSelectorEditController);
        }

        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // Combines the values with multiplier 397 and XOR, and a null module contributes 0; it
            // uses the same fields as Equals.
            result = (result * 397) ^ (module != null ? module.GetHashCode() : 0);
            result = (result * 397) ^ height;
            return result;
        }

        /// <summary>
        /// Goes through object.Equals, which handles nulls and then calls the overridden Equals.
        /// </summary>
        public static bool operator ==(ModuleRoleSelectorEditController left, ModuleRoleSelectorEditController right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ModuleRoleSelectorEditController left, ModuleRoleSelectorEditController right)
        {
            return !Equals(left, right);
        }
    }
}
