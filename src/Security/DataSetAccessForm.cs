/*
 * A grid editor shows one row per data set access and one column per module role of the given
 * module security document. Each cell holds that role's access level followed by " access". The
 * controller builds the editor when asked, with a fixed height, and its equality compares the
 * document, list and height. The editor creates its columns, fills the rows in the list's
 * enumeration order and then sorts them by data set name. Double-clicking a role cell opens that
 * role's access in a dialog inside an undo transaction, then rewrites the cell.
 */
namespace Zenranix.Modeler.Security
{
  #region

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Zenranix.Modeler.Common;
  using Zenranix.Modeler.DataSets;
  using Zenranix.Modeler.DomainModels;
  using Zenranix.Modeler.Projects.Security;
  using Zenranix.Modeler.Utility.Forms;
  using Zenranix.Modeler.Utility;
  using Zenranix.Modeler.Utility.Grids;

  #endregion

  public class DataSetAccessCollectionEditController : NormalEditController<bool>
  {
    private readonly ModuleSecurity document;

    private readonly IEnumerable<DataSetAccess> dataSetAccessList;

    /// <summary>
    /// Pixel height given to the editor control; it defaults to 210 when the caller passes nothing.
    /// </summary>
    private readonly int height;

    public DataSetAccessCollectionEditController(bool showLabel, ModuleSecurity document, IEnumerable<DataSetAccess> dataSetAccessList, int height = 210)
      : base(showLabel)
    {
      this.document = document;
      this.dataSetAccessList = dataSetAccessList;
      this.height = height;
    }

    protected override Control CreateEditControl()
    {
      // A new editor is built on each call, and the initializer overrides the designer height with
      // the one given to the controller.
      return new DataSetAccessCollectionEditor(this.document, this.dataSetAccessList){Height = this.height};
    }
    
    /// <summary>
    /// Left empty: the editor rewrites its own cell after each dialog, so there is nothing to push
    /// into it here.
    /// </summary>
    protected override void UpdateEditControl()
    {
    }

    public bool Equals(DataSetAccessCollectionEditController other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Document and list are compared through Equals, not item by item, so two controllers match
      // only when both Equals calls agree and the heights are equal.
      return base.Equals(other) && Equals(other.document, this.document) && Equals(other.dataSetAccessList, this.dataSetAccessList) && other.height == this.height;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      return this.Equals(obj as DataSetAccessCollectionEditController);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int result = base.GetHashCode();
        // Multiplying by the odd prime 397 before each XOR mixes in the fields in order; a null
        // field contributes 0.
        result = (result * 397) ^ (this.document != null ? this.document.GetHashCode() : 0);
        result = (result * 397) ^ (this.dataSetAccessList != null ? this.dataSetAccessList.GetHashCode() : 0);
        result = (result * 397) ^ this.height;
        return result;
      }
    }

    public static bool operator ==(DataSetAccessCollectionEditController left, DataSetAccessCollectionEditController right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(DataSetAccessCollectionEditController left, DataSetAccessCollectionEditController right)
    {
      return !Equals(left, right);
    }
  }

  public class DataSetAccessCollectionEditor : UserControl
  {
    private const int NR_OF_EXTRA_COLUMNS = 1;

    private readonly ModuleSecurity document;

    private readonly IEnumerable<DataSetAccess> dataSetAccessList;

    private IContainer components;

    private DataGridView grid;

    private DataGridViewTextBoxColumn colForm;

    public DataSetAccessCollectionEditor(ModuleSecurity document, IEnumerable<DataSetAccess> dataSetAccessList)
    {
      this.document = document;
      this.dataSetAccessList = dataSetAccessList;
      this.InitializeComponent();
      // The document's container must be non-null here, because its Name goes into the caption.
      this.Text = "Data set access of module '" + document.Container.Name + "'";
      this.Init();
    }

    private void Init()
    {
      this.CreateRowsAndColumns();
      this.FillCells();
      // Sorting after the fill only reorders rows. Each row keeps its access in Tag, so the
      // double-click handler still finds the right object.
      this.grid.Sort(this.grid.Columns[0], ListSortDirection.Ascending);
    }

    private void CreateRowsAndColumns()
    {
      // The row count is set up front so FillCells can address rows by index. The list is
      // enumerated again there and must yield the same number of items.
      grid.RowCount = dataSetAccessList.Count();
      foreach (ModuleRole mRole in document.ModuleRolesSorted)
      {
        DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
        col.Width = 80;
        col.SortMode = DataGridViewColumnSortMode.Automatic;
        col.ReadOnly = true;
        col.HeaderText = mRole.Name;
        // The column Tag carries the role, which the double-click handler casts back to find the
        // matching access entry.
        col.Tag = mRole;
        col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        this.grid.Columns.Add(col);
      }
    }

    private void FillCells()
    {
      int rowIndex = 0;
      foreach (DataSetAccess dataSetAccess in this.dataSetAccessList)
      {
        DataGridViewRow row = this.grid.Rows[rowIndex];
        List<object> rowValues = new List<object>();
        rowValues.Add(dataSetAccess.Container.Name);
        // Values land in columns by position, so this role order must match the column order built
        // from document.ModuleRolesSorted. Position 0 holds the data set name.
        foreach (ModuleRole mRole in dataSetAccess.GetModule().ModuleSecurity.ModuleRolesSorted)
        {
          DataSetModuleRoleAccess dsmra = dataSetAccess.FindModuleRoleAccess(mRole);
          var accessLevel = dsmra.GetAccessLevel();
          rowValues.Add(accessLevel + " access");
        }

        row.SetValues(rowValues.ToArray());
        row.Tag = dataSetAccess;
        rowIndex++;
      }
    }

    private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A row index of -1 is the header row, and column 0 is the frozen data set name. Both are
      // ignored, so only role cells open the dialog.
      if (e.RowIndex < 0 || e.ColumnIndex < 1) return;

      var dsa = (DataSetAccess)this.grid.Rows[e.RowIndex].Tag;
      var mRole = (ModuleRole)this.grid.Columns[e.ColumnIndex].Tag;
      var moduleRoleAccess = dsa.FindModuleRoleAccess(mRole);

      // The lambda reports whether the user confirmed with OK, and that result is handed to the
      // undo manager's transaction on the data set access.
      UndoManager.TransactionDo(dsa, "edit data set access", () =>
      {
        using (DataSetAccessEditor form = new DataSetAccessEditor(moduleRoleAccess))
        {
          return form.ShowDialog() == DialogResult.OK;
        }
      });

      // The cell is refreshed from the access entry after every dialog, whatever its outcome, so
      // it always shows the current level.
      grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = moduleRoleAccess.GetAccessLevel() + " access";
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
      this.grid = new System.Windows.Forms.DataGridView();
      this.colForm = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      this.SuspendLayout();
      // 
      // grid
      //       
      this.grid.AllowUserToAddRows = false;
      this.grid.AllowUserToDeleteRows = false;
      this.grid.AllowUserToResizeRows = false;
      this.grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]{ this.colForm});
      this.grid.Location = new System.Drawing.Point(0, 0);
      this.grid.Name = "grid";
      this.grid.RowHeadersVisible = false;
      this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
      this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.grid.ShowEditingIcon = false;
      this.grid.Size = new Size(792, 574);
      this.grid.TabIndex = 0;
      this.grid.CellDoubleClick += new DataGridViewCellEventHandler(this.grid_CellDoubleClick);
      // 
      // colForm
      // 
      headerStyle.BackColor = System.Drawing.SystemColors.Control;
      this.colForm.DefaultCellStyle = headerStyle;
      this.colForm.Frozen = true;
      this.colForm.HeaderText = "Data set";
      this.colForm.Name = "colForm";
      this.colForm.ReadOnly = true;
      this.colForm.Width = 200;
      // 
      // DataSetAccessCollectionEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.grid);
      this.Name = "DataSetAccessCollectionEditor";
      this.Size = new System.Drawing.Size(792, 574);
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
