/*
 * Dialog for creating or editing a module role's name and documentation. Show runs the form
 * through FormSpecUtil.ShowDialogInTransaction under the label "edit module role". The name is
 * edited in a local copy and checked against the names of the other roles in the container, then
 * written to the role only in BeforeCommit. The documentation is written straight to
 * Element.Description.
 */
#region Using
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
#endregion

namespace Zenranix.Modeler.Security
{
	public class ModuleRoleForm : OldDocumentObjectForm<ModuleRole>
	{
		#region Fields
		private readonly bool isNew;
		private string name;
		#endregion

		#region Methods
		private ModuleRoleForm(ModuleRole moduleRole, bool isNew) : base(moduleRole)
		{
			this.isNew = isNew;

			name = moduleRole.Name;
		}

		public static bool Show(ModuleRole moduleRole, bool _isNew)
		{
			var title = _isNew ? "New Module Role" : "Edit Module Role";
			var form = new ModuleRoleForm(moduleRole, _isNew);

			return FormSpecUtil.ShowDialogInTransaction(form, moduleRole, "edit module role", title, moduleRole.GetHelpPageName());
		}

		public override void CollectControls(FormSpec form)
		{
			form.AddTextBox("Name")
				.Get(() => name)
				.Set(v => name = v)
				.Validate(ValidateName);

			form.AddMultilineTextBox("Documentation", 5)
				.Get(() => Element.Description)
				.Set(v => Element.Description = v);
		}

		private Validation ValidateName()
		{
			var names = Element.Container.ModuleRoles.Select(r => r.Name);
			// A new role is checked as a new name, while an existing role is checked as a rename
			// from its current Element.Name.
			var res = isNew
				? NameUtil.ValidateNewName(name, ModuleRole.NameConfig, names)
				: NameUtil.ValidateRename(Element.Name, name, ModuleRole.NameConfig, names);

			return res.Failed ? new Validation(ValidationType.Error, res.ErrorMessage) : null;
		}

		public override bool BeforeCommit()
		{
			// Writes the name checked by ValidateName onto the role; no further check is made
			// here.
			Element.UnsafeRename(name);

			return true;
		}
		#endregion
	}
}
