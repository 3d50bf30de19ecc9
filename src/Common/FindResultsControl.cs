/*
 * Shows the results of a find operation in a docked grid, with a toolbar for filtering by document
 * type, refreshing and locking. ShowResults stores a provider, and PerformSearch runs it under a
 * progress dialog and keeps the result set. UpdateControl then filters that set by the checked
 * type menu items, sets the caption and the drop-down text, and rebuilds the grid. Each row's Tag
 * holds its FindResult, so double-click, Enter and next/previous navigation can open the document
 * at the found element. When the first find window is locked, new searches and navigation go to
 * the second window.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Common
{
    public class FindResultsControl : ModelerDockControl
    {
        /// <summary>
        /// Filter menu item for each document type, keyed by the CLR type. It is filled in OnLoad,
        /// and having no item checked means no filtering.
        /// </summary>
        private readonly IDictionary<Type, ToolStripMenuItem> toolStripItems = new Dictionary<Type, ToolStripMenuItem>();

        /// <summary>
        /// Icon, number, module and document columns built in InitializeComponent;
        /// provider-specific columns start at this index.
        /// </summary>
        private const int FIXED_COLUMNS_COUNT = 4;

        /// <summary>
        /// Source of the current results; null means the control is empty, and UpdateControl then
        /// only clears the caption and grid.
        /// </summary>
        private IFindResultsProvider findResultsProvider;

        /// <summary>
        /// Last result set from the provider, kept so that a filter change can re-render without
        /// searching again.
        /// </summary>
        private FindResultSet latestFindResults;

        private IContainer components;
        private DataGridView grdFindResults;
        private ToolStripEx toolStrip;
        private ToolStripLabel lblCaption;
        private ToolStripDropDownButton btnShow;
        private ToolStripMenuItem allToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private DataGridViewImageColumn colIcon;
        private DataGridViewTextBoxColumn colNumber;
        private DataGridViewTextBoxColumn colModule;
        private DataGridViewTextBoxColumn colDocument;
        private ToolStripButton btnLockResults;
        private ToolStripSeparator sepLockResults;
        private ToolStripButton btnRefresh;

        public FindResultsControl()
        {
            InitializeComponent();
            toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
            // Puts the control into its empty state before any provider is set.
            Clear();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Dictionary.Add throws on a duplicate key, so each type may come from only one of
            // these three sources, and OnLoad must not run twice; named document types get an 's'
            // appended to their name as a plural label.
            toolStripItems.Add(typeof(DomainModel), CreateToolStripMenuItem(Properties.Resources.metamodel, "Domain models"));
            foreach (IProjectDocumentType type in DocumentTypeRegistry.Instance.ProjectDocumentTypes.Where(t => t.HasUserInterfaceTexts))
                toolStripItems.Add(type.Type, CreateToolStripMenuItem(type.Icon, type.Name));
            foreach (INamedDocumentType namedType in DocumentTypeRegistry.Instance.NamedDocumentTypes)
                toolStripItems.Add(namedType.Type, CreateToolStripMenuItem(ImageRegistry.Get(namedType.Type), namedType.Name + "s"));

            // Sorted by label and appended after the designer's 'All' item and separator.
            btnShow.DropDownItems.AddRange(
                toolStripItems.Values
                .OrderBy(i => i.Text)
                .Cast<ToolStripItem>()
                .ToArray());
        }

        private ToolStripMenuItem CreateToolStripMenuItem(Image image, string text)
        {
            ToolStripMenuItem item = new ToolStripMenuItem
            {
                CheckOnClick = true,
                Image = image,
                Text = text,
            };
            // CheckOnClick toggles the check on each click, and this handler then re-renders with
            // the new filter set.
            item.Click += FilterResults;
            return item;
        }

        private bool Locked
        {
            // Only the first find results window can be locked; the lock check on any other
            // instance has no effect.
            get { return (this == ModelerGui.Instance.MainForm.FindResults1Control && btnLockResults.Checked); }
        }

        public override void Init(IDockControlContainer container)
        {
            base.Init(container);
            // The lock button is shown only on the first window, matching the Locked rule.
            btnLockResults.Visible = sepLockResults.Visible = (this == ModelerGui.Instance.MainForm.FindResults1Control);
        }

        public void ShowResults(IFindResultsProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            
            // A locked first window keeps its results and passes the new search to the second
            // window.
            if (Locked)
                ModelerGui.Instance.MainForm.FindResults2Control.ShowResults(provider);
            else
            {
                findResultsProvider = provider;
                PerformSearch();
            }
        }

        protected override void ProjectClosed(IProject project)
        {
            // The results refer to documents of the closed project, so they are dropped.
            Clear();
        }

        private void Clear()
        {
            // With both fields null, PerformSearch skips the search, and UpdateControl clears the
            // caption and the grid.
            findResultsProvider = null;
            latestFindResults = null;

            PerformSearch();
        }

        private void PerformSearch()
        {
            if (findResultsProvider != null)
            {
                // Runs the provider's search under a progress dialog; a null result set is treated
                // as an error rather than shown as empty.
                latestFindResults = Dialogs.ProgressDo(
                    string.Format("Searching for {0}...", findResultsProvider.SearchText),
                    () => findResultsProvider.GetFindResults());

                if (latestFindResults == null)
                    throw new InvalidOperationException();
            }

            // Each new search or refresh resets the type filters so that all results are visible.
            // SetAllFilters already calls UpdateControl, and it runs once more here.
            SetAllFilters(false);
            UpdateControl();
        }

        private void FilterResults(object sender, EventArgs e)
        {
            UpdateControl();
        }

        private void UpdateControl()
        {
            // The empty state returns before reading latestFindResults or activating the dock.
            if (findResultsProvider == null)
            {
                lblCaption.Text = "";
                grdFindResults.Rows.Clear();
                return;
            }
            // With no filter checked, the full list is used as it is; otherwise FindAll builds a
            // new list of the results of checked types.
            List<FindResult> filteredFindResults = latestFindResults.Results;
            if (!ShowAllDocumentTypes())
                filteredFindResults = filteredFindResults.FindAll(ShowFindResult);
            // The caption counts every result: for example, 12 results with 5 left after filtering
            // give 'Found 12 <search text> (5 shown)'.
            string caption = string.Format("Found {0} {1}", latestFindResults.Results.Count, findResultsProvider.SearchText);
            if (filteredFindResults.Count < latestFindResults.Results.Count)
                caption += string.Format(" ({0} shown)", filteredFindResults.Count);
            lblCaption.Text = caption;

            List<ToolStripMenuItem> checkedFilters = toolStripItems.Values.Where(i => i.Checked).ToList();
            // The button text sums up the filter: with none checked it reads 'Show all', with one
            // it reads, for example, 'Show Domain models', and with three it reads 'Show 3
            // document types'.
            switch (checkedFilters.Count)
            {
                case 0:
                    btnShow.Text = "Show all";
                    break;
                case 1:
                    btnShow.Text = "Show " + checkedFilters[0].Text;
                    break;
                default:
                    btnShow.Text = "Show " + checkedFilters.Count + " document types";
                    break;
            }

            UpdateRowsAndColumns(filteredFindResults);
            DockControlContainer.ActivateDock(this);
        }

        private bool ShowAllDocumentTypes()
        {
            // Nothing checked means no filter, not an empty view.
            return toolStripItems.Values.All(i => !i.Checked);
        }

        private void UpdateRowsAndColumns(IList<FindResult> filteredFindResults)
        {
            // Columns are set up first because UpdateRows writes into the provider columns by
            // index.
            UpdateColumns();
            UpdateRows(filteredFindResults);
        }

        private void UpdateColumns()
        {
            ReadOnlyList<string> columns = latestFindResults.Columns;
            // Setting ColumnCount adds or removes columns at the end, so the four fixed columns
            // stay in place; for example, two provider columns give six columns.
            if (grdFindResults.ColumnCount != FIXED_COLUMNS_COUNT + columns.Count)
                grdFindResults.ColumnCount = FIXED_COLUMNS_COUNT + columns.Count;
            for (int i = 0; i < columns.Count; i++)
            {
                // Each property is compared before it is assigned, so repeated renders skip
                // unchanged values; a fill weight of 20 matches the module and document columns.
                if (grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill)
                    grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                if (grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].HeaderText != columns[i])
                    grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].HeaderText = columns[i];
                if (grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].FillWeight != 20)
                    grdFindResults.Columns[FIXED_COLUMNS_COUNT + i].FillWeight = 20;
            }
        }

        private void UpdateRows(IList<FindResult> filteredFindResults)
        {
            // Rows are rebuilt from scratch on every render, and RowCount then creates one empty
            // row per filtered result.
            grdFindResults.Rows.Clear();
            grdFindResults.RowCount = filteredFindResults.Count;
            for(int i = 0; i < filteredFindResults.Count; i++)
            {
                FindResult result = filteredFindResults[i];
                DataGridViewRow row = grdFindResults.Rows[i];
                IModule module = result.Document.GetModule();
                string moduleName = (module == null ? "" : module.Name);
                // Documents without a registered image get the generic page icon.
                row.Cells[colIcon.Name].Value = ImageRegistry.Get(result.Document) ?? DOCUMENT_ICON;
                // Numbers are 1-based positions in the filtered list, so they restart when a
                // filter hides results.
                row.Cells[colNumber.Name].Value = i + 1;
                row.Cells[colModule.Name].Value = moduleName;
                string documentDescription;
                // Named documents show their name; other documents show their type description in
                // parentheses.
                if (result.Document is NamedDocument)
                    documentDescription = ((NamedDocument)result.Document).Name;
                else
                    documentDescription = "(" + Description.Type(result.Document, false) + ")";
                row.Cells[colDocument.Name].Value = documentDescription;
                // Relies on each result having a value for every column of the result set.
                for (int j = 0; j < latestFindResults.Columns.Count; j++)
                    row.Cells[FIXED_COLUMNS_COUNT + j].Value = result.ColumnValues[j];
                // The tag carries the FindResult, so OpenRow can recover the document and the
                // element.
                row.Tag = result;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void grdFindResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the column header, which is ignored.
            if (e.RowIndex < 0 || e.RowIndex >= grdFindResults.Rows.Count)
                return;
            OpenRow(grdFindResults.Rows[e.RowIndex]);
        }

        private void grdFindResults_KeyDown(object sender, KeyEventArgs e)
        {
            if (grdFindResults.SelectedRows.Count != 1)
                return;
            // Only Return opens a row; other keys keep the grid's default behaviour.
            if (e.KeyData == Keys.Return)
            {
                OpenRow(grdFindResults.SelectedRows[0]);
                e.Handled = true;
            }
        }

        private static void OpenRow(DataGridViewRow row)
        {
            FindResult findResult = (FindResult)row.Tag;
            // Opens the document, positioned at the element that matched.
            DocumentUtil.Edit(findResult.Document, findResult.Element, false);
        }

        private bool ShowFindResult(FindResult findResult)
        {
            Type type = findResult.Document.GetType();
            // The lookup uses the document's exact runtime type, so a subclass of a registered
            // type does not match that type's menu item.
            return toolStripItems.GetOrDefault(type, null).Apply(t => t.Checked, true);
        }

        private void SetAllFilters(bool value)
        {
            // Clearing every check means showing all results, which is the state used after each
            // new search and by the 'All' item.
            foreach (ToolStripMenuItem item in toolStripItems.Values)
                item.Checked = value;
            UpdateControl();
        }

        public void NextFindResult()
        {
            if (Locked)
                ModelerGui.Instance.MainForm.FindResults2Control.NextFindResult();
            else
            {
                // Moves the selection in this grid and opens the newly selected result if there is
                // one; the dock is activated either way.
                grdFindResults.SelectNextRow();
                if (grdFindResults.SelectedRows.Count > 0)
                    OpenRow(grdFindResults.SelectedRows[0]);
                DockControlContainer.ActivateDock(this);
            }
        }

        public void PreviousFindResult()
        {
            if (Locked)
                ModelerGui.Instance.MainForm.FindResults2Control.PreviousFindResult();
            else
            {
                // Mirrors NextFindResult, moving the selection up instead.
                grdFindResults.SelectPreviousRow();
                if (grdFindResults.SelectedRows.Count > 0)
                    OpenRow(grdFindResults.SelectedRows[0]);
                DockControlContainer.ActivateDock(this);
            }
        }

        private void allToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 'All' is not a type filter; it clears every type check.
            SetAllFilters(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four grid columns added here, in the order icon, number, module and document, are
        /// the fixed columns counted by FIXED_COLUMNS_COUNT, and the Show drop-down starts with
        /// 'All' and a separator before OnLoad adds the type items.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle numberCellStyle = new DataGridViewCellStyle();
            this.grdFindResults = new DataGridView();
            this.colIcon = new DataGridViewImageColumn();
            this.colNumber = new DataGridViewTextBoxColumn();
            this.colModule = new DataGridViewTextBoxColumn();
            this.colDocument = new DataGridViewTextBoxColumn();
            this.toolStrip = new ToolStripEx();
            this.lblCaption = new ToolStripLabel();
            this.btnShow = new ToolStripDropDownButton();
            this.allToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.sepLockResults = new ToolStripSeparator();
            this.btnLockResults = new ToolStripButton();
            this.btnRefresh = new ToolStripButton();
            ((ISupportInitialize)(this.grdFindResults)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdFindResults
            // 
            this.grdFindResults.AllowUserToAddRows = false;
            this.grdFindResults.AllowUserToDeleteRows = false;
            this.grdFindResults.AllowUserToResizeRows = false;
            this.grdFindResults.BorderStyle = BorderStyle.None;
            this.grdFindResults.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdFindResults.Columns.AddRange(new DataGridViewColumn[] {
                this.colIcon,
                this.colNumber,
                this.colModule,
                this.colDocument});
            this.grdFindResults.Dock = DockStyle.Fill;
            this.grdFindResults.Location = new Point(0, 25);
            this.grdFindResults.MultiSelect = false;
            this.grdFindResults.Name = "grdFindResults";
            this.grdFindResults.ReadOnly = true;
            this.grdFindResults.RowHeadersVisible = false;
            this.grdFindResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdFindResults.Size = new Size(684, 180);
            this.grdFindResults.TabIndex = 1;
            this.grdFindResults.CellDoubleClick += new DataGridViewCellEventHandler(this.grdFindResults_CellDoubleClick);
            this.grdFindResults.KeyDown += new KeyEventHandler(this.grdFindResults_KeyDown);
            // 
            // colIcon
            // 
            this.colIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colIcon.HeaderText = "";
            this.colIcon.Name = "colIcon";
            this.colIcon.ReadOnly = true;
            this.colIcon.Width = 20;
            // 
            // colNumber
            // 
            this.colNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            numberCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colNumber.DefaultCellStyle = numberCellStyle;
            this.colNumber.HeaderText = "";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 28;
            // 
            // colModule
            // 
            this.colModule.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colModule.FillWeight = 20F;
            this.colModule.HeaderText = "Module";
            this.colModule.Name = "colModule";
            this.colModule.ReadOnly = true;
            // 
            // colDocument
            // 
            this.colDocument.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDocument.FillWeight = 20F;
            this.colDocument.HeaderText = "Document";
            this.colDocument.Name = "colDocument";
            this.colDocument.ReadOnly = true;
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.lblCaption,
                this.btnShow,
                this.sepLockResults,
                this.btnLockResults,
                this.btnRefresh});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(684, 25);
            this.toolStrip.SuppressHighlighting = false;
            this.toolStrip.TabIndex = 0;
            // 
            // lblCaption
            // 
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(62, 22);
            this.lblCaption.Text = "lblCaption";
            // 
            // btnShow
            // 
            this.btnShow.Alignment = ToolStripItemAlignment.Right;
            this.btnShow.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnShow.DropDownItems.AddRange(new ToolStripItem[] {
                this.allToolStripMenuItem,
                this.toolStripSeparator1});
            this.btnShow.ImageTransparentColor = Color.Magenta;
            this.btnShow.Name = "btnShow";
            this.btnShow.Size = new Size(49, 22);
            this.btnShow.Text = "Show";
            // 
            // allToolStripMenuItem
            // 
            this.allToolStripMenuItem.Name = "allToolStripMenuItem";
            this.allToolStripMenuItem.Size = new Size(166, 22);
            this.allToolStripMenuItem.Text = "All";
            this.allToolStripMenuItem.Click += new EventHandler(this.allToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(163, 6);
            // 
            // sepLockResults
            // 
            this.sepLockResults.Alignment = ToolStripItemAlignment.Right;
            this.sepLockResults.Name = "sepLockResults";
            this.sepLockResults.Size = new Size(6, 25);
            // 
            // btnLockResults
            // 
            this.btnLockResults.Alignment = ToolStripItemAlignment.Right;
            this.btnLockResults.CheckOnClick = true;
            this.btnLockResults.Image = Resources._lock;
            this.btnLockResults.ImageTransparentColor = Color.Magenta;
            this.btnLockResults.Name = "btnLockResults";
            this.btnLockResults.Size = new Size(89, 22);
            this.btnLockResults.Text = "Lock results";
            this.btnLockResults.ToolTipText = "Lock the results in this window. Future find operations will go to the second find results window.";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Alignment = ToolStripItemAlignment.Right;
            this.btnRefresh.Image = Resources.Refresh;
            this.btnRefresh.ImageTransparentColor = Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(66, 22);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // FindResultsControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grdFindResults);
            this.Controls.Add(this.toolStrip);
            this.Name = "FindResultsControl";
            this.Size = new Size(684, 205);
            ((ISupportInitialize)(this.grdFindResults)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Fallback icon for documents that ImageRegistry has no image for.
        /// </summary>
        private static readonly Image DOCUMENT_ICON = Resources.page_white;
    }
}
