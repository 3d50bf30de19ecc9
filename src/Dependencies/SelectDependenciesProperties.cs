/*
 * Builds a dialog spec that lists the given relative file paths in a grid with one checkbox per
 * row. The grid is bound to the same item list that SelectedFiles reads, so the checkbox setter
 * writes the user's choices straight into those items and SelectedFiles reflects them whenever it
 * is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using XFormsGroupBoxSpec=Zenranix.Modeler.Utility.Forms.GroupBoxSpec;
using GroupBaseUtil=Zenranix.Modeler.Utility.Forms.GroupBaseUtil;

namespace Zenranix.Modeler.Dependencies
{
    public class SelectDependenciesProperties : DefaultFormSpec
    {
        const string INFO_TEXT = "Please select all files that you would like to be included in the package. Generated Java files and used widget packages are included automatically.";

        readonly List<DependencyItem> items;

        public SelectDependenciesProperties(IEnumerable<string> relativeFilePaths)
        {
            // Every path starts checked, so confirming without changes returns all of them.
            items = relativeFilePaths.Select((p) => new DependencyItem(true, p)).ToList();
        }

        public override string Title
        {
            get { return "Select Dependencies"; }
        }

        public List<string> SelectedFiles
        {
            // Builds a new list on each read, keeping the order of the items list; with nothing
            // checked it is empty.
            get { return items.FindAll(i => i.Selected).ConvertAll(i => i.RelativeFilePath); }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            XFormsGroupBoxSpec generalGroup = GroupBaseUtil.AddGroupBox(grp, "Dependencies");
            GroupBaseUtil.AddLabel(generalGroup, INFO_TEXT, 0, FontStyle.Regular);
            GroupBaseUtil.AddGrid(generalGroup, "Dependencies", () => items, InitGrid, 400);
        }

        private void InitGrid(GridConfig<DependencyItem> config)
        {
            config.MultiSelect = true;
            // Checkbox column with an empty header whose setter writes the user's toggle back to
            // the row's Selected flag.
            config.AddCheckBoxColumn("", 24, (i) => i.Selected).Set((i, v) => i.Selected = v).FixedWidth(true);
            config.AddTextColumn("File path (relative to project directory)", 10, (i) => i.RelativeFilePath).Sort(true);
        }

        /// <summary>
        /// Row model for the grid. Selected carries the checkbox state.
        /// </summary>
        private class DependencyItem
        {
            public DependencyItem(bool selected, string relativeFilePath)
            {
                Selected = selected;
                RelativeFilePath = relativeFilePath;
            }

            public bool Selected { get; set; }
            public string RelativeFilePath { get; set; }
        }
    }
}
