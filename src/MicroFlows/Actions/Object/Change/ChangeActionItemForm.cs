/*
 * Provides the dialog that edits one ChangeActionItem. The constructor captures the item's current
 * member, builds an expression context from it, enables controls for that member kind, and then
 * fills the member list with the entity's writable non-Binary attributes and its associations.
 * Choosing another member resets the selection, forces Set when the new member is not a reference
 * set, and rebuilds the context so the editor checks against the new member. The item is written
 * only in PressOK, so closing with Cancel leaves it as it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
  public partial class ChangeActionItemForm : ModelerForm
  {
    private readonly ChangeActionItem item;
    /// <summary>
    /// attr and assoc hold the selection being edited; after a member change at most one of them is
    /// non-null.
    /// </summary>
    private IAttr attr;
    private IAssociation assoc;
    private MicroFlowExpressionContext context;

    public ChangeActionItemForm(IEntity entity, ChangeActionItem item)
    {
      InitializeComponent();
      this.item = item;
      attr = item.Attribute;
      assoc = item.Association;
      context = item.GetMicroFlowExpressionContext(attr, assoc, item.AttributeId != null);

      txtExpression.SetLanguage(new MicroFlowExpressionLanguage(context));
      // Must run before FillForm, which restores Add or Remove only when the matching radio button
      // is already enabled.
      DisEnableControls();
      FillForm(entity);
    }

    private void FillForm(IEntity entity)
    {
      IAssociation item_assoc = assoc;
      if (entity != null)
      {
        // The same writable and non-Binary filter as ChangeActionItem's member check, so only
        // members that pass validation are offered.
        foreach (IAttr item_attr in entity.GetAttributes(true, true, false))
        {
          if (item_attr.CanWrite().Successful && item_attr.Type != AttributeType.Binary)
          {

            ChangeItemMember objMember = new ChangeItemMember{Caption=item_attr.NameAndType, Obj=item_attr};
            cmbMember.Items.Add(objMember);
            if (item_attr.Equals(attr))
              cmbMember.SelectedItem = objMember;
          }
        }
        foreach (IAssociation item_assoc2 in entity.GetAssociations(true, AssociationDirection.Normal, AssociationType.Reference|AssociationType.ReferenceSet, false))
        {
          ChangeItemMember objMember = new ChangeItemMember{Caption=item_assoc2.NameAndType(entity), Obj=item_assoc2};
          cmbMember.Items.Add(objMember);
          if (item_assoc2.Equals(item_assoc))
            cmbMember.SelectedItem = objMember;
          
        }
      }

      // A stored Add or Remove falls back to Set when the current member does not allow it, for
      // example a plain Reference association.
      if (item.Type == ChangeActionItemType.Add && rbnAdd.Enabled)
        rbnAdd.Checked = true;
      else if (item.Type == ChangeActionItemType.Remove && rbnRemove.Enabled)
        rbnRemove.Checked = true;
      else
        rbnSet.Checked = true;

      if (attr != null && cmbMember.Items.Contains(attr))
        cmbMember.SelectedItem = attr;
      else if (item_assoc != null && cmbMember.Items.Contains(item_assoc))
        cmbMember.SelectedItem = item_assoc;

      txtExpression.Text = item.Value == null ? "" : item.Value.ToString();

    }

    private void DisEnableControls()
    {
      rbnSet.Enabled = false;
      rbnAdd.Enabled = false;
      rbnRemove.Enabled = false;

      txtExpression.Enabled = false;
      btnGenerate.Enabled = false;

      // Set and the expression editor need any member; Add and Remove are enabled only for a
      // reference-set association.
      if (attr != null)
      {
        rbnSet.Enabled = true;
        txtExpression.Enabled = true;
        btnGenerate.Enabled = true;
      } else if (assoc != null)
      {
        rbnSet.Enabled = true;
        txtExpression.Enabled = true;
        btnGenerate.Enabled = true;
        if (assoc != null && assoc.Type == AssociationType.ReferenceSet)
        {
          rbnAdd.Enabled = true;
          rbnRemove.Enabled = true;
        }
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      PressOK();
    }

    private void PressOK()
    {
      // Without a member the dialog warns and stays open, and the item is not touched.
      if (cmbMember.SelectedItem == null)
      {
        Dialogs.Warning("Please select a member first.");
        return;
      }

      if (rbnSet.Checked)
        item.Type = ChangeActionItemType.Set;
      else if (rbnAdd.Checked)
        item.Type = ChangeActionItemType.Add;
      else
        item.Type = ChangeActionItemType.Remove;

      // Storing one member clears the other identifier, so the item never names both an attribute
      // and an association.
      if (attr != null)
      {
        item.Attribute = attr;
        item.AssociationId = null;
      } else if (assoc != null)
      {
        item.Association = assoc;
        item.AttributeId = null;
      }
      item.Value = MicroFlowExpression.FromString(txtExpression.Text);

      DialogResult = DialogResult.OK;
      Close();
    }

    private void btnGenerate_Click(object sender, EventArgs e)
    {
      List<Variable> scopeVariables = item.Container.Container.ScopeVariables;
      // The first expected type is used for the wizard, which for a reference set is the
      // single-object type; with no expectations, Unknown is used.
      DataType mostAccurateType = context.ExpectedTypes.Count > 0 ? context.ExpectedTypes[0] : DataType.Unknown;
      using (ExpressionWizardForm form = new ExpressionWizardForm(item, mostAccurateType, scopeVariables))
      {
        if (form.ShowDialog() == DialogResult.OK)
          txtExpression.Text = form.Expression.ToString();
      }
    }

    private void ChangeActionItemForm_Shown(object sender, EventArgs e)
    {
      if (cmbMember.SelectedItem != null)
        txtExpression.Focus();
    }

    private void cmbMember_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cmbMember.SelectedItem == null)
        return;
      // Both fields are cleared before the new member is stored, so a switch between attribute and
      // association leaves no stale value.
      attr = null; assoc = null;
      object member = ((ChangeItemMember)cmbMember.SelectedItem).Obj;
      if (member is Attr)
      {
        this.attr = member as Attr;
        if (rbnRemove.Checked || rbnAdd.Checked)
          rbnSet.Checked = true;
      }
      else if (member is AbstractAssociation)
      {
        AbstractAssociation assoc = member as AbstractAssociation;
        this.assoc = assoc;
        if (assoc.Type == AssociationType.Reference)
          if (rbnRemove.Checked || rbnAdd.Checked)
            rbnSet.Checked = true;
      }
      DisEnableControls();
      // The context is rebuilt after the member changes, so the editor's completion and checking
      // follow the new member.
      context = item.GetMicroFlowExpressionContext(attr, assoc, attr != null);
      txtExpression.SetLanguage(new MicroFlowExpressionLanguage(context));
    }
  }

  /// <summary>
  /// Serves as a member list entry: Caption is shown through the combo box's DisplayMember, and Obj
  /// holds the attribute or association.
  /// </summary>
  public class ChangeItemMember
  {
    public string Caption
    {
      get; set;
    }
    public object Obj
    {
      get;set;
    }
  }
}
