/*
 * Dock panel that shows the variables of the active paused microflow as a tree with Name, Type and
 * Value columns. The columns are bound to the Icon, Name, TypeName and Value properties of each
 * node object. Init must run before the panel reacts, because it subscribes to the debugger
 * control's changes of active paused microflow. Each such change replaces the tree model with a
 * new VariablesTreeModel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public class VariablesControl : ModelerDockControl
  {
    private DebuggerControl debuggerControl;

    private IContainer components;
    private TreeViewAdv trvVariables;
    private TreeColumn colName;
    private TreeColumn colType;
    private TreeColumn colValue;
    private NodeIcon nodeIcon;
    private NodeTextBox nodeName;
    private NodeTextBox nodeType;
    private NodeTextBox nodeValue;

    public VariablesControl()
    {
      InitializeComponent();
    }

    public override void Init(IDockControlContainer container)
    {
      base.Init(container);
      debuggerControl = ModelerGui.Instance.MainForm.DebuggerControl;

      debuggerControl.ActivePausedMicroflowChanged += DebuggerControlOnActivePausedMicroflowChanged;
    }

    private void DebuggerControlOnActivePausedMicroflowChanged(PausedMicroflow pausedMicroflow)
    {
      // The whole model is rebuilt on each change rather than updated in place.
      trvVariables.Model = new VariablesTreeModel(debuggerControl, pausedMicroflow.Apply(p => p.DebugEvent, null));
    }

    private void trvVariables_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
    {
      // Only SimpleValue nodes open the dialog, which shows FullValue rather than the truncated
      // display text. Object and list nodes are ignored here.
      var value = e.Node.Tag as SimpleValue;
      if (value != null)
        new ShowValueForm(value.FullValue).ShowDialog();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      trvVariables = new TreeViewAdv();
      colName = new TreeColumn();
      colType = new TreeColumn();
      colValue = new TreeColumn();
      nodeIcon = new NodeIcon();
      nodeName = new NodeTextBox();
      nodeType = new NodeTextBox();
      nodeValue = new NodeTextBox();
      SuspendLayout();
      //
      // trvVariables
      //
      trvVariables.AsyncExpanding = true;
      trvVariables.BackColor = SystemColors.Window;
      trvVariables.BorderStyle = BorderStyle.None;
      trvVariables.Columns.Add(colName);
      trvVariables.Columns.Add(colType);
      trvVariables.Columns.Add(colValue);
      trvVariables.DefaultToolTipProvider = null;
      trvVariables.Dock = DockStyle.Fill;
      trvVariables.DragDropMarkColor = Color.Black;
      trvVariables.FullRowSelect = true;
      trvVariables.LineColor = SystemColors.ControlDark;
      trvVariables.LoadOnDemand = true;
      trvVariables.Location = new Point(0, 0);
      trvVariables.Model = null;
      trvVariables.Name = "trvVariables";
      trvVariables.NodeControls.Add(nodeIcon);
      trvVariables.NodeControls.Add(nodeName);
      trvVariables.NodeControls.Add(nodeType);
      trvVariables.NodeControls.Add(nodeValue);
      trvVariables.SelectedNode = null;
      trvVariables.ShowNodeToolTips = true;
      trvVariables.Size = new Size(577, 667);
      trvVariables.TabIndex = 0;
      trvVariables.Text = "treeView";
      trvVariables.UseColumns = true;
      trvVariables.NodeMouseDoubleClick += trvVariables_NodeMouseDoubleClick;
      //
      // colName
      //
      colName.Header = "Name";
      colName.SortOrder = SortOrder.None;
      colName.TooltipText = null;
      colName.Width = 160;
      //
      // colType
      //
      colType.Header = "Type";
      colType.SortOrder = SortOrder.None;
      colType.TooltipText = null;
      colType.Width = 160;
      //
      // colValue
      //
      colValue.Header = "Value";
      colValue.SortOrder = SortOrder.None;
      colValue.TooltipText = null;
      colValue.Width = 320;
      //
      // nodeIcon
      //
      nodeIcon.DataPropertyName = "Icon";
      nodeIcon.LeftMargin = 1;
      nodeIcon.ParentColumn = colName;
      //
      // nodeName
      //
      nodeName.DataPropertyName = "Name";
      nodeName.EditEnabled = false;
      nodeName.IncrementalSearchEnabled = true;
      nodeName.LeftMargin = 3;
      nodeName.ParentColumn = colName;
      nodeName.Trimming = StringTrimming.EllipsisCharacter;
      //
      // nodeType
      //
      nodeType.DataPropertyName = "TypeName";
      nodeType.EditEnabled = false;
      nodeType.IncrementalSearchEnabled = true;
      nodeType.LeftMargin = 3;
      nodeType.ParentColumn = colType;
      nodeType.Trimming = StringTrimming.EllipsisCharacter;
      //
      // nodeValue
      //
      nodeValue.DataPropertyName = "Value";
      nodeValue.EditEnabled = false;
      nodeValue.IncrementalSearchEnabled = true;
      nodeValue.LeftMargin = 3;
      nodeValue.ParentColumn = colValue;
      nodeValue.Trimming = StringTrimming.EllipsisCharacter;
      //
      // VariablesControl
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(trvVariables);
      Name = "VariablesControl";
      Size = new Size(577, 667);
      ResumeLayout(false);
    }

    /// <summary>
    /// Read-only form that shows one value in a resizable multiline text box inside an 800 by 600
    /// dialog with only a Close button.
    /// </summary>
    private class ShowValueForm : FormObject
    {
      public ShowValueForm(string value)
      {
        Value = value;
      }

      public void ShowDialog()
      {
        using (var form = new FormsForm("Value", this, new PropertiesFormConfig { ShowOKButton = false, CancelCaption = "Close" }))
        {
          form.Width = 800;
          form.Height = 600;
          form.ShowDialog();
        }
      }

      private string Value { get; set; }

      public override void CollectControls(FormSpec form)
      {
        form.ControlMargin = 64;
        form.AddMultilineTextBox("Value", 20).Get(() => Value).Resizable(true);
      }
    }
  }
}
