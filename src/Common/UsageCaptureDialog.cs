using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Warns before a rename whose new name is already referred to: those usages will refer to the
    /// renamed element afterwards. Yes (OK) lets the rename go on, No cancels it.
    /// </summary>
    public class UsageCaptureDialog : FormsForm
    {
        public UsageCaptureDialog(IEnumerable<Usage> usages)
            : base(new UsageCaptureFormSpec(usages))
        {
        }

        private class UsageCaptureFormSpec : DefaultFormSpec
        {
            private readonly IList<Usage> usages;

            public UsageCaptureFormSpec(IEnumerable<Usage> usages)
            {
                this.usages = usages.ToList();
            }

            public override string Title
            {
                get { return "Warning"; }
            }

            public override int Width
            {
                get { return 512; }
            }

            public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
            {
                yield return new OkButton("Yes");
                yield return new CancelButton("No");
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                TableSpec table = grp.AddTable();
                table.AddColumn(40, true).AddUserControl(() => new IconControl(SystemIcons.Warning) { Size = new Size(32, 32) });
                ColumnSpec column = table.AddColumn(10, false);
                column.AddLabel("The new name is already referred to by the following elements. After renaming, they will refer to the renamed element. Do you want to proceed?");
                column.AddGroupBox("Usages").AddGrid("Usages", () => usages, InitUsagesGrid, 160).Resizable(true);
            }

            /// <summary>
            /// One row per usage: the document holding the reference and the element inside it.
            /// </summary>
            private static void InitUsagesGrid(GridConfig<Usage> config)
            {
                config.AddTextColumn("Document", 10, usage => Description.TypeAndName(usage.Document));
                config.AddTextColumn("Element", 10, usage => Description.TypeAndName(usage.FocusableOrigin));
            }
        }
    }
}
