/*
 * Builds the properties dialog for an association in one of two layouts, chosen by isPropertyGrid.
 * The constructor copies the name, owner and multiplicity into fields, and the name and
 * multiplicity controls edit those copies. Documentation, the grid layout's Type and Owner combos
 * and the delete-behavior controls write straight to the element. OnOKPressed then renames the
 * element and, in the dialog layout, turns the chosen multiplicity and owner into the element's
 * Type and Owner. When the container is not editable, controls built with editable become
 * read-only, only a Close button is offered and OK changes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.DomainModels
{
	public class AssociationForm : DocumentObjectForm<AbstractAssociation>
	{
		/// <summary>
		/// True gives the compact layout with Type/Owner combos and a delete-behavior summary.
		/// False gives the multiplicity radio buttons with full delete-behavior groups, and
		/// OnOKPressed then rewrites Type and Owner.
		/// </summary>
		private readonly bool isPropertyGrid;
		/// <summary>
		/// Working copy of the multiplicity that reaches the element only as Type and Owner in
		/// OnOKPressed.
		/// </summary>
		private MultiplicityType multiplicity;
		private AssociationOwner owner;
		/// <summary>
		/// The pending name is not written to the element until OnOKPressed calls Rename.
		/// </summary>
		private string newName;
		private readonly bool editable;

		public AssociationForm(AbstractAssociation association, bool isPropertyGrid)
			: base(association)
		{
			this.isPropertyGrid = isPropertyGrid;
			newName = association.Name;
			owner = association.GetOwner();
			multiplicity = association.GetMultiplicity();
			// Read once here, so a later change to Container.Editable does not affect this form.
			editable = association.Container.Editable;
		}

		public override string Title
		{
			get
			{
				return string.Format("Properties of Association '{0}'", Element.Identifier);
			}
		}

		public override string HelpPageName
		{
			get { return Element.GetHelpPageName(); }
		}

		public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
		{
			// A read-only form replaces the base buttons with a single Close button.
			if (!editable)
				return ObjectUtil.Singleton(new CancelButton("Close", true, false));
			return base.GetButtons(form);
		}
		
		public override void CollectControls(IGroup form, IUIFrameworkForm uiForm)
		{
			var parent = Element.Parent.Name;
			// For a CrossAssociation the child name comes from ChildId instead of ChildEntity;
			// both names are used only in captions.
			var child = Element is CrossAssociation ? ((CrossAssociation)Element).ChildId.Name : Element.ChildEntity.Name;

			// Common
			CollectCommonControls(form);

			if (!isPropertyGrid)
			{
				CollectMultiplicityControls(form, child, parent);
				CollectDeleteBehaviorControls(form, parent, child);
			}
			else
			{
				CollectTypeControls(form);
				// Delete behavior
				var behaviorGrp = form.AddGroupBox("Behavior");
				// The grid layout shows only a Set/Not set summary plus an Edit button that calls
				// Element.Edit(); this control is not given Editable(editable).
				behaviorGrp.AddTextBoxAndButton("Delete behavior", "Edit", () => Element.Edit())
                    .Get(getDeleteBehaviorText);
			}
		}

		/// <summary>
		/// Returns "Not set" only when both the child and the parent behavior are
		/// DeleteMeButKeepReferences; any other combination reads "Set".
		/// </summary>
		private string getDeleteBehaviorText()
		{
			var deleteBehavior = Element.DeleteBehavior;
			if (deleteBehavior.ChildDeleteBehavior == DeletingBehavior.DeleteMeButKeepReferences && deleteBehavior.ParentDeleteBehavior == DeletingBehavior.DeleteMeButKeepReferences)
				return "Not set";
			else
				return "Set";
		}

		private void CollectTypeControls(IGroup form)
		{
			// Type
			var typeGrp = form.AddGroupBox("Type");
			// These combos write directly to Element.Type and Element.Owner, while the dialog
			// layout derives both in OnOKPressed.
			typeGrp
				.AddComboBoxEnum<AssociationType>("Type")
				.Get(() => Element.Type)
				.Set(v => Element.Type = v)
				.DefaultValue(AssociationType.Reference)
				.Editable(editable);

			typeGrp
				.AddComboBoxEnum<AssociationOwner>("Owner")
				.Get(() => Element.Owner)
				.Set(v => Element.Owner = v)
				.DefaultValue(AssociationOwner.Default)
				.Editable(editable);
		}

		private void CollectCommonControls(IGroup form)
		{
			var commonGrp = form.AddGroupBox("Common");

			// Edits the newName copy, not Element.Name.
			commonGrp
				.AddTextBox("Name")
				.Get(() => newName)
				.Set(v => newName = v)
				.Editable(editable)
				.MakeDefaultProperty();

			commonGrp
				.AddMultilineTextBox("Documentation", 5)
				.Get(() => Element.Documentation)
				.Set(v => Element.Documentation = v)
				.Editable(editable);
		}

		/// <summary>
		/// The Navigability group is added only if multiplicity is ManyToMany at the moment
		/// controls are collected, not when the radio choice changes.
		/// </summary>
		private void CollectMultiplicityControls(IGroup form, string child, string parent)
		{
			// Multiplicity
			var multiplicityGrp = form.AddGroupBox("Multiplicity");
			var multiplicityCaptions = new Dictionary<MultiplicityType, string>();
			// With child "Order" and parent "Customer", this caption reads "[1 - *] One 'Order'
			// object is associated with multiple 'Customer' objects".
			multiplicityCaptions.Add(MultiplicityType.OneToOne, string.Format("[1 - 1] One '{0}' object is associated with one '{1}' object", child, parent));
			multiplicityCaptions.Add(MultiplicityType.OneToMany, string.Format("[1 - *] One '{0}' object is associated with multiple '{1}' objects", child, parent));
			multiplicityCaptions.Add(MultiplicityType.ManyToMany, string.Format("[* - *] Multiple '{0}' objects are associated with multiple '{1}' objects", child, parent));
			multiplicityGrp
				.AddRadioButtons(
					"Type",
					multiplicityCaptions.Keys,
					multiplicityType => multiplicityCaptions[multiplicityType],
					true)
				.Get(() => multiplicity)
				.Set(SetMultiplicity)
				.ShowLabel(false)
				.Editable(editable);

			// Navigability
			if (multiplicity == MultiplicityType.ManyToMany)
			{
				var navigabilityGrp = form.AddGroupBox("Navigability");
				// Only Default and Both are offered. The choice goes into the owner field and
				// reaches the element only through the ManyToMany case of OnOKPressed.
				var ownerCaptions = new Dictionary<AssociationOwner, string>();
				ownerCaptions.Add(AssociationOwner.Default, string.Format(
					"'{0}' objects refer to '{1}' objects",
					parent,
					child));
				ownerCaptions.Add(AssociationOwner.Both, string.Format(
					"'{0}' and '{1}' objects refer to each other",
					parent,
					child));
				navigabilityGrp
					.AddRadioButtons(
						"Direction",
						ownerCaptions.Keys,
						o => ownerCaptions[o],
						true)
					.Get(() => owner)
					.Set(v => owner = v)
					.ShowLabel(false)
					.Editable(editable);
			}
		}

		/// <summary>
		/// Radio-button setter for multiplicity. The field itself waits for OK, but the child
		/// delete behavior is changed on the element immediately.
		/// </summary>
		private void SetMultiplicity(MultiplicityType v)
		{
			multiplicity = v;
			// Choosing many-to-many replaces a cascading child behavior (DeleteMeAndReferences) with
			// DeleteMeButKeepReferences. This write goes to the element at once, not at OK.
			if (multiplicity == MultiplicityType.ManyToMany
				&& Element.DeleteBehavior.ChildDeleteBehavior == DeletingBehavior.DeleteMeAndReferences)
				Element.DeleteBehavior.ChildDeleteBehavior = DeletingBehavior.DeleteMeButKeepReferences;
		}

		private void CollectDeleteBehaviorControls(IGroup form, string parent, string child)
		{
			// For a self-association both names are equal, so prefixes keep the captions apart.
			// For example, "Person" becomes "parent Person" and "child Person".
			if (parent == child)
			{
				parent = "parent " + parent;
				child = "child " + child;
			}
			CollectChildDeleteBehavior(form, parent, child);
			CollectParentDeleteBehavior(form, parent, child);
		}

		private void CollectChildDeleteBehavior(IGroup grp, string parent, string child)
		{
			// The options describe what happens to the parent objects when a child is deleted, so
			// the parent name appears in the first two captions.
			GroupBoxSpec deleteBehaviorGrp = grp.AddGroupBox(string.Format("On delete of '{0}' object", child));
			var liParentDeleteKeepBehaviorCaptions = new KeyValueList<DeletingBehavior>
				{
					{string.Format("Keep '{0}' object(s)", parent), DeletingBehavior.DeleteMeButKeepReferences},
					{string.Format("Delete '{0}' object(s) as well", parent), DeletingBehavior.DeleteMeAndReferences},
					{string.Format("Delete '{0}' object only if it is not associated with '{1}' object(s)", child, parent), DeletingBehavior.DeleteMeIfNoReferences},
				};
            // Inverts the caption-to-value list into a value-to-caption lookup for the radio
            // buttons; ToDictionary would throw if two entries shared a DeletingBehavior value.
            var childAllowedValueCaptions = liParentDeleteKeepBehaviorCaptions.ToDictionary(p => p.Value, p => p.Key);

			deleteBehaviorGrp.AddRadioButtons(
				"Action",
				childAllowedValueCaptions.Keys,
				d => childAllowedValueCaptions[d],
				true)
				.Get(() => DeleteBehavior.ChildDeleteBehavior)
				.Set(v => DeleteBehavior.ChildDeleteBehavior = v)
				.ShowLabel(false)
				.Editable(editable);
			// The error-message box appears only if DeleteMeIfNoReferences is already selected
			// when controls are collected.
			if (DeleteBehavior.ChildDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences)
			{
				deleteBehaviorGrp.AddLabel(string.Format("Error message if '{0}' object cannot be deleted", child));
				deleteBehaviorGrp.AddMultilineTextBox("Child error message", 3)
					.Get(() => DeleteBehavior.ChildErrorMessage)
					.Set(v => DeleteBehavior.ChildErrorMessage = v)
					.ShowLabel(false)
					.Editable(editable);
			}
		}

		private void CollectParentDeleteBehavior(IGroup grp, string parent, string child)
		{
			// Mirror of the child group with the roles swapped: the options describe what happens
			// to child objects when a parent is deleted.
			GroupBoxSpec deleteBehaviorGrp = grp.AddGroupBox(string.Format("On delete of '{0}' object", parent));
			var li = new KeyValueList<DeletingBehavior>
				{
					{string.Format("Keep '{0}' object(s)", child), DeletingBehavior.DeleteMeButKeepReferences},
					{string.Format("Delete '{0}' object(s) as well", child), DeletingBehavior.DeleteMeAndReferences},
					{string.Format("Delete '{0}' object only if it is not associated with '{1}' object(s)", parent, child), DeletingBehavior.DeleteMeIfNoReferences},
				};
			var parentAllowedValueCaptions = li.ToDictionary(p => p.Value, p => p.Key);
			deleteBehaviorGrp.AddRadioButtons(
				"Action",
				parentAllowedValueCaptions.Keys,
				pav => parentAllowedValueCaptions[pav],
				true)
				.Get(() => Element.DeleteBehavior.ParentDeleteBehavior)
				.Set(v => Element.DeleteBehavior.ParentDeleteBehavior = v)
				.ShowLabel(false)
				.Editable(editable);

			if (Element.DeleteBehavior.ParentDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences)
			{
				deleteBehaviorGrp.AddLabel(string.Format("Error message if '{0}' object cannot be deleted", parent));
				deleteBehaviorGrp.AddMultilineTextBox("Parent error message", 3)
					.Get(() => Element.DeleteBehavior.ParentErrorMessage)
					.Set(v => Element.DeleteBehavior.ParentErrorMessage = v)
					.ShowLabel(false)
					.Editable(editable);
			}
		}

		/// <summary>
		/// Shorthand for Element.DeleteBehavior; reads and writes through it change the element's
		/// own behavior object.
		/// </summary>
		private AssociationDeleteBehavior DeleteBehavior
		{
			get
			{
				return Element.DeleteBehavior;
			}
		}

		public override bool OnOKPressed()
		{
			if (!editable)
			{
				return true;
			}
			// If Rename with CheckAndDo returns false, OnOKPressed returns false and Type and
			// Owner are not touched.
			if (!Element.Rename(ActionMode.CheckAndDo, newName))
			{
				return false;
			}
			// The grid layout skips this because its combos already wrote Type and Owner.
			if (!isPropertyGrid)
			{
				// OneToOne maps to Reference with owner Both, OneToMany to Reference with Default,
				// and ManyToMany to ReferenceSet with the chosen owner; any other value leaves
				// Type and Owner as they are.
				switch (multiplicity)
				{
					case MultiplicityType.OneToOne:
						Element.Type = AssociationType.Reference;
						Element.Owner = AssociationOwner.Both;
						break;
					case MultiplicityType.OneToMany:
						Element.Type = AssociationType.Reference;
						Element.Owner = AssociationOwner.Default;
						break;
					case MultiplicityType.ManyToMany:
						Element.Type = AssociationType.ReferenceSet;
						Element.Owner = owner;
						break;
				}
			}
			return true;
		}
    }
}
