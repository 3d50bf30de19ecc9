/*
 * Shows the tools offered by the active tabbed editor as a grouped list with icons, and starts a
 * drag-and-drop of a newly created object when a tool is dragged out. The list is rebuilt each
 * time a document becomes active.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DockControls;

namespace Zenranix.Modeler.Common
{
	public partial class ToolboxControl : ModelerDockControl
	{
		#region Construction

		public ToolboxControl()
		{
			this.InitializeComponent();
		}

		#endregion

		#region ModelerDocumentContainerControl implementation

		protected override void ActivatedDocument(IDocument activeDocument)
		{
			Rebuild();
		}

		#endregion

		public void Rebuild()
		{
			Clear();
			TabbedEditorControl editor = ModelerGui.Instance.MainForm.GetActiveTabbedEditorControl();
			if (editor == null)
				return;
			List<ToolboxCategory> categories = editor.GetTools();
			// Image indexes only line up because imageList is cleared first and each tool's image
			// is appended in the same order as its item, so item N shows image N.
			int imageCounter = 0;
			foreach (ToolboxCategory category in categories)
			{
				ListViewGroup group = new ListViewGroup(category.Caption);
				listView.Groups.Add(group);
				foreach (ToolboxTool item in category.Tools)
				{
					listView.Items.Add(new ListViewItem(item.Caption, imageCounter, group) { Tag = item });
					imageList.Images.Add(item.Image);
					imageCounter++;
				}
			}		
		}

		private void Clear()
		{
			imageList.Images.Clear();
			listView.Items.Clear();
			listView.Groups.Clear();
		}

		private void listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Tag holds the ToolboxTool set in Rebuild, and a fresh object is created for every
			// drag.
			var item = (ToolboxTool)((ListViewItem)e.Item).Tag;
			DragDropUtil.DoDragDropModeler(this, item.CreateObject(), DragDropEffects.Copy | DragDropEffects.Move);
		}
	}
}
