/*
 * Editor tab showing a system text collection in a grid, where only the Text column is editable
 * and writes back to CurrentText. The grid reads rows through a delegate, so RebuildContents
 * reloads them from the collection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Texts
{
	public class SystemTextsForm : TabbedEditorControl
	{
        private System.ComponentModel.IContainer components;
        private Grid grdSystemTexts;

		public SystemTextsForm(SystemTextCollection systemTextCollection) : base(systemTextCollection)
		{
            // InitializeComponent creates the grid, so it must run before Init is called on it.
            InitializeComponent();
            grdSystemTexts.Init(() => systemTextCollection.SystemTexts, InitGrid);
		}

	    private void InitGrid(GridConfig<SystemText> config)
        {
            config.AddTextColumn("Category", 20, t => t.SystemTextInfo.Category).Sort(true);
            config.AddTextColumn("Item", 20, t=>t.SystemTextInfo.Item);
            config.AddTextColumn("Text", 40, t => t.CurrentText).Set((t, v) => t.CurrentText = v);
            config.AddTextColumn("Parameters", 20, ShowParameters);
        }

	    private string ShowParameters(SystemText systemText)
        {
            // Parameters are numbered from 1 in list order. Parameters a and b give "1 = a,2 = b",
            // and no parameters give an empty string.
            var parameters = systemText.SystemTextInfo.Parameters.Select((t, i) => i + 1 + " = " + t);
            return String.Join(",", parameters);
		}

		public override void FocusElement(Common.IDocumentObject obj)
		{
            grdSystemTexts.SelectObject(obj);
		}

	    public override string TabTitle
        {
            get { return "System Texts"; }
        }

        public override void RebuildContents()
        {
            grdSystemTexts.Rebuild();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            grdSystemTexts = new Grid();
            SuspendLayout();
            grdSystemTexts.Dock = DockStyle.Fill;
            grdSystemTexts.Location = new System.Drawing.Point(0, 0);
            grdSystemTexts.Name = "grdSystemTexts";
            grdSystemTexts.Size = new System.Drawing.Size(672, 538);
            grdSystemTexts.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grdSystemTexts);
            Name = "SystemTextsForm";
            Size = new System.Drawing.Size(672, 538);
            ResumeLayout(false);
        }
    }
}
