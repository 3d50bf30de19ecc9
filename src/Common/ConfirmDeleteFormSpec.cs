/*
 * Builds a warning dialog that asks whether to go ahead with deleting elements that are still
 * referenced. The message names each element, and a grid below it lists every usage by its
 * document and its element. Yes and No buttons answer the question. The constructor copies both
 * input sequences once, so the message and the grid delegate both read the same fixed items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Common
{
    internal class ConfirmDeleteFormSpec : DefaultFormSpec
    {
        private readonly IList<IIdentifiable> objects;
        private readonly IList<Usage> usages;

        /// <summary>
        /// Both sequences are materialized with ToList here, so a lazy source is enumerated only
        /// once and later reads see a stable set.
        /// </summary>
        public ConfirmDeleteFormSpec(IEnumerable<IIdentifiable> objects, IEnumerable<Usage> usages)
        {
            this.objects = objects.ToList();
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
            // The affirmative answer uses the OK button type and the negative answer uses the
            // cancel button type.
            yield return new OkButton("Yes");
            yield return new CancelButton("No");
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            // The first column holds only the 32x32 warning icon, and the second column holds the
            // message above the usages grid.
            TableSpec table = grp.AddTable();
            table.AddColumn(40, true).AddUserControl(() => new IconControl(SystemIcons.Warning) { Size = new Size(32, 32) });
            ColumnSpec column = table.AddColumn(10, false);
            column.AddLabel(GetMessage());
            // The grid pulls its rows through a delegate over the stored list, and its two columns
            // are defined by InitUsagesGrid.
            column.AddGroupBox("Usages").AddGrid("Usages", () => this.usages, InitUsagesGrid, 160).Resizable(true);
        }

        private string GetMessage()
        {
            // Exactly one object gives a one-sentence message. Any other count, zero included,
            // gives the list form: the question, a blank line, then one " - " line per object
            // joined by NewlineSeparated.
            if (objects.Count == 1)
            {
                return String.Format("{0} is still in use. Do you want to proceed?", Description.TypeAndName(objects[0]));
            }
            else
            {
                return String.Format("The following elements are still in use. Do you want to proceed?{0}{0}{1}",
                    Environment.NewLine,
                    objects.Select(obj => " - " + Description.TypeAndName(obj)).NewlineSeparated());
            }
        }

        private static void InitUsagesGrid(GridConfig<Usage> config)
        {
            config.AddTextColumn("Document", 10, usage => Description.TypeAndName(usage.Document));
            config.AddTextColumn("Element", 10, usage => Description.TypeAndName(usage.FocusableOrigin));
        }
    }
}
