/*
 * Builds the dialog for editing one entity access rule: documentation, module roles, create and
 * delete flags, per-member read and write rights, and an XPath constraint. Each control is bound
 * to the rule through Get and Set lambdas, so edits go straight onto the rule object. When the
 * rule's container does not allow editing, inputs are made read-only or hidden, and a single Close
 * button is offered instead of the base buttons. OnShown stores the framework form, and the
 * buttons that change rights or append to the constraint later use it to rebuild the form.
 * OnOKPressed checks the combination of rights before the dialog may close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.XPathConstraints;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.DomainModels
{
	public class AccessRuleForm : DocumentObjectForm<AccessRule>
	{
		private readonly bool isNew;
		/// <summary>
		/// Read once at construction from the container, so a later change to the container's
		/// setting does not reach an open dialog.
		/// </summary>
		private readonly bool editable;
		/// <summary>
		/// Null until OnShown runs; the set-all and append handlers call RebuildContents on it.
		/// </summary>
		private IUIFrameworkForm uiForm;

		public AccessRuleForm(AccessRule accessRule, bool isNew) : base(accessRule)
		{
			this.isNew = isNew;
			editable = accessRule.Container.AreAccessRulesEditable;
		}

		public override string Title
		{
			// For example, a new rule gives "New Access Rule of " followed by the title-cased type
			// and name of the entity.
			get { return string.Format("{0} Access Rule of {1}", isNew ? "New" : "Edit", StringUtil.TitleCase(Description.TypeAndName(Element.Container.GetEntity(), false, true))); }
		}

		public override int ControlMargin
		{
            get { return 180; }
		}

		public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
		{
            if (!editable)
                return ObjectUtil.Singleton(new CancelButton("Close", true, false));

            return base.GetButtons(form);
		}

		public override void OnShown(IUIFrameworkForm form)
		{
			base.OnShown(form);
			uiForm = form;
			// Stale member accesses are refreshed before the user sees them, and the form is
			// rebuilt because its controls were built from the old list. The notice appears only
			// for an existing rule.
			if (!Element.AreMemberAccessesUpToDate())
			{
				Element.UpdateMemberAccesses();
                form.RebuildContents();
				if (!isNew)
				{
					Dialogs.Info("The object members have been updated.");
				}
			}
		}

		public override void CollectControls(IGroup grp, IUIFrameworkForm form)
		{
			CollectDocumentationControls(grp);
			CollectModuleRolesControls(grp);

			var tab = grp.AddTabControl();
			var rights = tab.AddTabPage("Access rights");
			CollectCreateDeleteRightsControls(rights);
			CollectReadWriteRightsControls(rights);

			var xpath = tab.AddTabPage("XPath constraint");
			CollectXPathConstraintControls(xpath);
		}

		private void CollectDocumentationControls(IGroup grp)
		{
			grp.AddGroupBox("Documentation")
			.AddMultilineTextBox("Documentation")
			.Get(() => Element.Documentation)
			.Set(v => Element.Documentation = v)
			.ShowLabel(false)
			.Editable(editable);
		}

		private void CollectModuleRolesControls(IGroup grp)
		{
			// Editability comes directly from the container rather than from the cached field.
			grp.AddGroupBox("Rule applies to the following module roles")
				.AddFormControl("Module roles", new ModuleRoleSelectorEditController(Element.Container.GetEntity().GetModule(), 103, Element.Container.AreAccessRulesEditable))
					.Get(() => Element.ModuleRoleIds)
					.Set(v => Element.SetModuleRoleIds(v))
					.ShowLabel(false);
		}

		/// <summary>
		/// Shown for attributes that are not declared on the rule's own entity.
		/// </summary>
		private static readonly Image attributeInheritedIcon = Properties.Resources.attribute_inherited;

		private void CollectCreateDeleteRightsControls(TabPageSpec page)
		{
			var table = page.AddGroupBox("Create and delete rights").AddTable();
			table.AddColumn(160, true)
				.AddCheckBox("Allow creating new objects")
					.Get(() => Element.AllowCreate)
					.Set(v => Element.AllowCreate = v)
					.Editable(editable);

			table.AddColumn(10, false)
				 .AddCheckBox("Allow deleting existing objects")
					.Get(() => Element.AllowDelete)
					.Set(v => Element.AllowDelete = v)
					.Editable(editable);
		}

		private void CollectReadWriteRightsControls(TabPageSpec page)
		{
			var readWriteRights = page.AddGroupBox("Member read and write rights");

			// The default for members added later can be chosen only when the rule is editable.
			if (editable)
			{
				var rights = new KeyValueList<MemberAccessRights>();
				rights.Add("None", MemberAccessRights.None);
				rights.Add("Read", MemberAccessRights.ReadOnly);
				rights.Add("Read, Write", MemberAccessRights.ReadWrite);
				readWriteRights.AddRadioButtons("Default rights for new members", rights.Values, rights.FindKey)
					.Get(() => Element.DefaultMemberAccessRights)
					.Set(v => Element.DefaultMemberAccessRights = v);
			}

			// Rows come from the sorted member accesses and are read again on each rebuild.
			readWriteRights.AddGrid<MemberAccess>("Member rights", () => Element.GetSortedMemberAccesses(), InitMemberAccessesGrid, 200).Resizable();

			if (editable)
			{
				var setAllRow = readWriteRights.AddTable();
				setAllRow.AddColumn(10);
				setAllRow.AddColumn(52)
						 .AddLabel("Set all to");
                setAllRow.AddColumn(79)
						 .AddButton("None", () => SetAllMemberAccess(MemberAccessRights.None))
						 .Width(75);
                setAllRow.AddColumn(79)
						 .AddButton("Read", () => SetAllMemberAccess(MemberAccessRights.ReadOnly))
						 .Width(75);
				setAllRow.AddColumn(75)
						 .AddButton("Read, Write", () => SetAllMemberAccess(MemberAccessRights.ReadWrite));
			}
		}

		private void InitMemberAccessesGrid(GridConfig<MemberAccess> config)
		{
			config.AddImageColumn("", 24, GetMemberIcon)
				.FixedWidth();

			config.AddTextColumn("Member", 100, m => GetMemberCaption(m.MemberId));

			config.AddDropDownEnumColumn("Access rights", 100, m => m.AccessRights)
				.FixedWidth()
				.Set((m, r) => m.AccessRights = r)
				.Editable(_ => editable);
		}

		/// <summary>
		/// An attribute missing from the entity's own Attributes list counts as inherited. Anything
		/// that is not an attribute gets the association icon.
		/// </summary>
		private Image GetMemberIcon(MemberAccess memberAccess)
		{
			IAttr attr = memberAccess.GetAttribute();
			if (attr != null)
			{
				if (!Element.Container.GetEntity().Attributes.Contains(attr))
					return attributeInheritedIcon;
				return ImageRegistry.Get(typeof(Attr));
			}
			return ImageRegistry.Get(typeof(AbstractAssociation));
		}

		/// <summary>
		/// If the identifier resolves to neither an attribute nor an association, the raw
		/// identifier name is shown.
		/// </summary>
		private string GetMemberCaption(Identifier identifier)
		{
			INamedObject member = IdentifierUtil.ResolveUntyped(identifier, Element);

			Attr attr = member as Attr;
			if (attr != null)
				return attr.NameAndType;

			AbstractAssociation asso = member as AbstractAssociation;
			if (asso != null)
				return asso.NameAndType(Element.Container.GetEntity());

			return identifier.Name;
		}

		private void SetAllMemberAccess(MemberAccessRights newAccessRights)
		{
			Element.SetAllMemberAccess(newAccessRights);
            // The grid shows the new rights only after this rebuild.
            uiForm.RebuildContents();
		}

		private void CollectXPathConstraintControls(TabPageSpec page)
		{
			GroupBoxSpec group = page.AddGroupBox("XPath constraint (used to constrain read, write and delete rights)");

			// This local copy holds the same value as the field.
			bool editable = this.editable;
			if (editable)
			{
				var appendConstraints = group.AddTable();

                appendConstraints.AddColumn(10, false);
                appendConstraints.AddColumn(100, true)
					.AddLabel("Append constraint:");
                appendConstraints.AddColumn(79, true)
					.AddButton("Owner", AppendOwner)
					.Width(75);
                appendConstraints.AddColumn(92, true)
					.AddButton("Path to user...", AppendPathToUser)
					.Width(92);
			}

			group.AddFormControl(
					"XPath constraint",
					new TextEditorController(new XPathConstraintLanguage(Element.GetXPathConstraintContext())).SetHeight(168)
				)
				.Get(() => string.Concat(Element.Constraint))
				.Set(v => Element.Constraint = XPathConstraint.FromString(v))
				.ShowLabel(false)
				.Resizable()
				.Editable(editable);
		}

		private void AppendOwner()
		{
			// Appends text to the existing constraint text, giving for example
			// "[Owner='[%CurrentUser%]']" when the owner identifier prints as Owner and the
			// constraint was empty.
			Element.Constraint = XPathConstraint.FromString(Element.Constraint + string.Format("[{0}='[%CurrentUser%]']", SystemModule.OwnerId));
            uiForm.RebuildContents();
		}

		private void AppendPathToUser()
		{
			// The selector accepts only entities that are specializations of the system user
			// entity, so the chosen path must end at a user.
			IEntity systemUser = Zenranix.Modeler.Common.IdentifierUtil.Resolve<IEntity>(Zenranix.Modeler.Projects.SystemModule.UserId, Element);
			var nodes = new List<Node> { GetEntityNode(Element.Container.GetEntity(), "", true) };
			Result<EntityAndConstraint> result = GeneralSelector.OldSelect<EntityAndConstraint>("Select Path to User", nodes, true, null, false, null, ec => ec.Object.IsSpecializationOf(systemUser));

			if (result.Successful)
			{
				Element.Constraint = XPathConstraint.FromString(Element.Constraint + result.Value.XPath);
                uiForm.RebuildContents();
			}
		}

		/// <summary>
		/// Returns one node of the association tree for the path picker. Its EntityAndConstraint
		/// wraps the path walked so far as "[path='[%CurrentUser%]']". Child nodes are created
		/// lazily, only when a node is expanded, so associations that loop back do not recurse
		/// without end.
		/// </summary>
		private static Node GetEntityNode([NotNull] IEntity entity, string xPath, bool first)
		{
			var ec = new EntityAndConstraint(entity, "[" + xPath + "='[%CurrentUser%]']");
			var node = new Node(ec, entity.Name, ImageRegistry.Get(entity), false, true);
			List<IAssociation> assos = entity.GetAssociations(true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet);
			foreach (IAssociation asso in assos)
			{
				Node assoNode = new Node(asso, asso.Name, ImageRegistry.Get(asso));
				IEntity otherSide = asso.OtherSide(entity);
				if (otherSide != null)
				{
					// Copies the loop variable so the lazy lambda keeps this association.
					IAssociation assoCopy = asso;
					assoNode.MakeLazy(() =>
					{
						// Trace: from the root (first is true, path empty) through association A
						// to entity X, the path becomes "A". Going on from X through B adds
						// "/X/B", which gives "[A/X/B='[%CurrentUser%]']".
						string fragment = first ? string.Concat(assoCopy.Identifier) : "/" + entity.Identifier + "/" + assoCopy.Identifier;
						return ListUtil.New(GetEntityNode(otherSide, xPath + fragment, false));
					});
					node.Add(assoNode);
				}
			}
			return node;
		}


		public override bool OnOKPressed()
		{
			// A read-only rule has nothing to validate, so Close always succeeds.
			if (!editable)
				return true;

			// At least one of create, delete, or a member right other than None must be granted.
			if (!(Element.AllowCreate || Element.AllowDelete ||
				  AreMemberAccessRightsGiven()))
			{
				Dialogs.Error("No access rights specified.");
				return false;
			}

			// A constraint limits read, write and delete, so it is refused when create is the only
			// right granted.
			if (!AreMemberAccessRightsGiven() && !Element.AllowDelete && Element.Constraint != null)
			{
				Dialogs.Error("Constraint cannot be set if read, write or delete access is not granted.");
				return false;
			}

			// An invalid constraint is still allowed if the user confirms the warning.
			if (Element.Constraint != null && !Element.Constraint.IsValid && !Dialogs.AskWarning("The XPath constraint is not valid. References will not be updated. Are you sure you want to leave this dialog?"))
				return false;

            // Only the message of the first member that fails CheckWrite is shown.
            MemberAccess firstInvalid = Element.MemberAccesses.FirstOrDefault(m => !m.CheckWrite().Successful);
            if (firstInvalid != null)
            {
                Dialogs.Error(firstInvalid.CheckWrite().ErrorMessage);
                return false;
            }

            // Runs only after every check above has passed.
            Element.FixFileDocumentAccess();

			return true;
		}

		private bool AreMemberAccessRightsGiven()
		{
			// False when there are no member accesses or when all of them are None.
			return Element.MemberAccesses.Any(m => m.AccessRights != MemberAccessRights.None);
		}
	}
}
