/*
 * Dialog for choosing which of a project's text containers to include. The constructor wraps each
 * container returned by ProjectUtil.GetTextContainers(project, false) in a SelectionRecord,
 * pre-checked when it is in the given set. The grid and the select-all box both read and write the
 * records' Checked flags, and SelectedModules returns the checked containers.
 */
#region Using
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
#endregion

namespace Zenranix.Modeler.Texts
{
	public class ModuleSelectionForm : FormObject
	{
		#region Fields
		private readonly List<SelectionRecord<IProjectLevelTextContainer>> records;
		#endregion

		#region Properties
		public IList<IProjectLevelTextContainer> SelectedModules
		{
			// Builds a new list on each read, keeping the order of the records.
			get { return records.Where(r => r.Checked).Select(r => r.Tag).ToList(); }
		}
		#endregion

		#region Methods
		public ModuleSelectionForm(Core.IProject project, HashSet<IProjectLevelTextContainer> selectedModules)
		{
			records = ProjectUtil.GetTextContainers(project, false)
				.Select((IProjectLevelTextContainer tc) => CreateSelectionRecord(selectedModules, tc))
				.ToList();
		}

		private static SelectionRecord<IProjectLevelTextContainer> CreateSelectionRecord(HashSet<IProjectLevelTextContainer> selectedModules, IProjectLevelTextContainer tc)
		{
			return new SelectionRecord<IProjectLevelTextContainer>(tc, tc.Image, tc.Name)
			{ Checked = selectedModules.Contains(tc) };
		}

		public override void CollectControls(FormSpec form)
		{

			form.AddGrid("Modules", () => records, InitGrid, 400)
				.ShowLabel(false);

			form.AddCheckBox("Select/deselect all")
				.Get(() => records.All(r => r.Checked))
				.Set(v => records.ForEach(r => r.Checked = v));
		}

		private static void InitGrid(Utility.Grids.GridConfig<SelectionRecord<IProjectLevelTextContainer>> config)
		{
			config.ReadOnlyCellMarkMode = Utility.Grids.ReadOnlyCellMarkMode.None;
			config.MultiSelect = true;
			// The checkbox column writes straight back to each record's Checked flag, the same
			// flag that SelectedModules and the select-all box use.
			config.AddCheckBoxColumn("", 24, r => r.Checked)
				.Set((r, v) => r.Checked = v)
				.FixedWidth();

			config.AddImageColumn("", 24, r => r.Image)
				.FixedWidth();
			config.AddTextColumn("Name", 10, r=>r.Name);
		}
		#endregion
	}
}
