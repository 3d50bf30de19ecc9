/*
 * Lets the user type part of a name and jump to a matching document, domain model, entity or
 * association from the project's user modules. The constructor collects every candidate once and
 * sorts it by display name. Each change to the text box, and the form being shown, calls FillTree,
 * which rebuilds the tree from the matching objects and selects the first one. The Go to button
 * (also the form's accept button) and node activation both call GotoSelection, which closes the
 * form and opens an editor for the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Common.Find
{
	public partial class GotoDocumentForm : ModelerForm
	{
		/// <summary>
		/// Built once in the constructor, so objects added to the project while the form is open do
		/// not show up in it.
		/// </summary>
		private readonly List<IDocumentObject> objects;

		public GotoDocumentForm()
		{
			InitializeComponent();
			tree.TreeView.ShowLines = false;

			objects = ProjectUtil.GetDocuments<NamedDocument>(ModelerGui.Instance.Project, true, true).Cast<IDocumentObject>().ToList();
			foreach (var module in ModelerGui.Instance.Project.UserModules)
			{
				var domainModel = module.DomainModel;
				objects.Add(domainModel);
				objects.AddRange(domainModel.Entities.Cast<IDocumentObject>());
				objects.AddRange(domainModel.Associations.Cast<IDocumentObject>());
				objects.AddRange(domainModel.CrossAssociations.Cast<IDocumentObject>());
			}
			objects.Sort((d1, d2) => string.Compare(GetName(d1), GetName(d2), StringComparison.InvariantCulture));
		}

		private static string GetName(IDocumentObject obj)
		{
			// A domain model is shown as its container's name with no module suffix. Other objects
			// are shown as "Name [Module]", and excluded documents get parentheses, e.g. "(Page)
			// [Sales]".
			if (obj is DomainModel)
				return ((DomainModel)obj).Container.Name;

			string name = ((INamedObject)obj).Name;
			var document = obj as NamedDocument;
			if (document != null && document.Excluded)
				name = string.Format("({0})", name);
			return name + " [" + obj.GetModule().Name + "]";
		}

		private static Image GetIcon(IDocumentObject obj)
		{
			Image image = ImageRegistry.Get(obj);
			var document = obj as NamedDocument;
			// Excluded documents get a half-transparent icon, which matches the parentheses
			// GetName puts around their names.
			if (document != null && document.Excluded)
				image = image.Transparent(0.5f);
			return image;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				// The first Escape clears filter text that is not blank, and a second one closes
				// the form. Returning true keeps the key from going on to other handlers.
				if (txtName.Focused && txtName.Text.Trim() != "")
					txtName.Text = "";
				else
					Close();
				return true;
			}
			// Up and Down move the tree selection while focus stays in the text box, so the user
			// can keep typing.
			if (txtName.Focused && keyData == Keys.Up)
			{
				tree.SelectPreviousNode();
				return true;
			}
			if (txtName.Focused && keyData == Keys.Down)
			{
				tree.SelectNextNode();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			FillTree();
		}

		private void FillTree()
		{
			// Case-insensitive substring match, so empty text matches every object. Sorting
			// descending on a bool puts prefix matches first; for example, typing "ord" ranks
			// "Order [Sales]" above "PurchaseOrder [Sales]", and ties are ordered by name.
			Func<IDocumentObject, bool> matches = d => GetName(d).IndexOf(txtName.Text, StringComparison.InvariantCultureIgnoreCase) >= 0;
			var nodes = objects.Where(matches)
				.OrderByDescending(d => GetName(d).StartsWith(txtName.Text, StringComparison.InvariantCultureIgnoreCase))
				.ThenBy(d => GetName(d))
				.Select(d => new Node(d, GetName(d), GetIcon(d), false, true, null))
				.ToList();
			tree.BuildTree(nodes);
			if (nodes.Count > 0)
				tree.SelectedObject = nodes[0].Object;
			// The button is enabled only while the tree has a selection.
			btnGoto.Enabled = tree.SelectedObject != null;
		}

		private void GotoDocumentForm_Shown(object sender, EventArgs e)
		{
			txtName.Focus();
			FillTree();
		}

		private void btnGoto_Click(object sender, EventArgs e)
		{
			GotoSelection();
		}

		private void GotoSelection()
		{
			object selected = tree.SelectedObject;
			if (selected == null)
				return;

			// The form closes first and the editor opens later through the main form. Entities and
			// associations open in their container's editor with the object passed in; anything
			// else is cast to IDocument and opened directly.
			Close();
			ModelerGui.Instance.MainForm.ExecuteAsync(() =>
			{
				var entity = selected as IEntity;
				if (entity != null)
				{
					DocumentUtil.Edit(entity.Container, entity, false);
					return;
				}
				var association = selected as AbstractAssociation;
				if (association != null)
				{
					DocumentUtil.Edit(association.Container, association, false);
					return;
				}
				DocumentUtil.Edit((IDocument)selected, null, false);
			});
		}

		private void tree_NodeActivated(Node obj)
		{
			GotoSelection();
		}
	}
}
