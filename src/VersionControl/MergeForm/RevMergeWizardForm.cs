/*
 * First page of a merge wizard, offering one radio button for each of three follow-up forms. The
 * follow-ups are kept in a fixed order: port fix, reintegrate branch, then advanced merge. That
 * order lines up by index with radioButton1..3 and label1..3 of RevMergeWizardControl. A click on
 * Next initializes the currently selected form and then swaps it into the merge form's content.
 * The nested edit controller builds the control, writes the selection into selectedNext when a
 * button is checked, and re-checks the matching button on update. Off the trunk line, the first
 * two options are disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.VersionControl.MergeForm
{
  internal class RevMergeWizardForm : FormObject
  {
    public const string NEXT_CAPTION = "Next >";
    public const string BACK_CAPTION = "< Back";

    private readonly IList<ReintegrateBranchForm> nextForms;
    private readonly ReintegrateBranchForm reintegrateBranchForm;
    private readonly PortFixForm portFixForm;

    private readonly RevMergeForm revMergeForm;
    private ReintegrateBranchForm selectedNext;

    public RevMergeWizardForm(RevMergeForm _revMergeForm)
    {
      revMergeForm = _revMergeForm;
      reintegrateBranchForm = new ReintegrateBranchForm(revMergeForm);
      portFixForm = new PortFixForm(revMergeForm);
      // This order must match GetButtons and GetLabels, because the loops below index all three
      // lists with the same i. A fourth entry here would run past the three-element button list.
      nextForms = ListUtil.New<ReintegrateBranchForm>(portFixForm, reintegrateBranchForm, new AdvancedMergeForm(revMergeForm));
      // On the trunk the default is port fix (index 0). Elsewhere it is advanced merge (index 2),
      // the only option left enabled off the trunk.
      selectedNext = nextForms[InTrunk ? 0 : 2];
    }

    public override void CollectControls(FormSpec form)
    {
      var group = form.AddGroupBox("Select the type of merge.");
      group.AddLabel("Note: Make sure you are currently in the development line that you want to merge *to*. ");

      // The control carries no value of its own, so the getter returns null. The real choice lives
      // in selectedNext.
      group.AddFormControl("Merge type", new WizardEditController(this))
        .Get(() => null)
        .ShowLabel(false);
    }

    private bool InTrunk
    {
      get { return revMergeForm.Project.RevLocation.Line.Type == RevLineType.Trunk; }
    }

    private static string OpenMainLine
    {
      get { return Environment.NewLine + "[Open the main line to use this option.]"; }
    }

    public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
    {
      yield return new ActionButton(BACK_CAPTION, null, false);
      // Reads selectedNext when the button is clicked, not when the buttons are built, so it
      // follows the latest radio choice.
      yield return new ActionButton(NEXT_CAPTION, () =>
                                                    {
                                                      selectedNext.Init();
                                                      revMergeForm.SetContent(selectedNext);
                                                    }, false);
      yield return new OkButton(config.OKCaption, false, false);
      yield return FormObject.GetCancelButton(config);
    }

    private class WizardEditController : NormalEditController<RevMergeWizardControl>
    {
      private readonly RevMergeWizardForm revMergeWizardForm;

      public WizardEditController(RevMergeWizardForm revMergeWizardForm) : base(false)
      {
        this.revMergeWizardForm = revMergeWizardForm;
      }

      private RevMergeWizardControl WizardControl
      {
        get { return (RevMergeWizardControl)EditControl; }
      }

      protected override System.Windows.Forms.Control CreateEditControl()
      {
        var result = new RevMergeWizardControl();

        // Off the trunk, reintegrate-branch and port-fix are disabled. On the trunk nothing is
        // disabled.
        IEnumerable<ReintegrateBranchForm> disabledForms =
          revMergeWizardForm.InTrunk
          ? Enumerable.Empty<ReintegrateBranchForm>()
          : ListUtil.New<ReintegrateBranchForm>(revMergeWizardForm.reintegrateBranchForm, revMergeWizardForm.portFixForm);

        var buttons = GetButtons(result);
        var labels = GetLabels(result);

        for (int i = 0; i < revMergeWizardForm.nextForms.Count; i++)
        {
          ReintegrateBranchForm nextForm = revMergeWizardForm.nextForms[i];
          var button = buttons[i];
          var label = labels[i];

          // Contains compares the form references, so exactly the instances listed above get
          // disabled.
          button.Enabled = !disabledForms.Contains(nextForm);
          button.Text = nextForm.GetName();
          // Acts only when the button becomes checked. The unchecked event from the previously
          // selected button leaves selectedNext alone.
          button.CheckedChanged += (s, e) =>
                                     {
                                       if (button.Checked)
                                       {
                                         revMergeWizardForm.selectedNext = nextForm;
                                       }
                                     };
          // A disabled option gets a note appended telling the user to open the main line.
          label.Text = nextForm.GetDescription() + (button.Enabled ? "" : OpenMainLine);
        }


        return result;
      }

      /// <summary>
      /// Brings the radio buttons in line with selectedNext. For example, on a branch the
      /// advanced-merge default checks radioButton3.
      /// </summary>
      protected override void UpdateEditControl()
      {
        var buttons = GetButtons(WizardControl);

        for (int i = 0; i < revMergeWizardForm.nextForms.Count; i++)
        {
          ReintegrateBranchForm nextForm = revMergeWizardForm.nextForms[i];
          var button = buttons[i];
          button.Checked = nextForm == revMergeWizardForm.selectedNext;
        }
      }

      /// <summary>
      /// Labels come back in the same order as the buttons, so index i pairs a button with its
      /// description.
      /// </summary>
      private static List<System.Windows.Forms.Label> GetLabels(RevMergeWizardControl wizardControl)
      {
        return ListUtil.New<System.Windows.Forms.Label>(wizardControl.label1, wizardControl.label2, wizardControl.label3);
      }

      private static List<System.Windows.Forms.RadioButton> GetButtons(RevMergeWizardControl wizardControl)
      {
        return ListUtil.New<System.Windows.Forms.RadioButton>(wizardControl.radioButton1,
                                                              wizardControl.radioButton2,
                                                              wizardControl.radioButton3);
      }
    }
  }

  /// <summary>
  /// Designer-built layout with three radio/label pairs stacked top-down in a flow panel. The
  /// fields are public so the edit controller can set their texts, enabled state and events.
  /// </summary>
  public class RevMergeWizardControl : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    public System.Windows.Forms.RadioButton radioButton1;
    public System.Windows.Forms.Label label1;
    public System.Windows.Forms.RadioButton radioButton3;
    public System.Windows.Forms.Label label3;
    public System.Windows.Forms.RadioButton radioButton2;
    public System.Windows.Forms.Label label2;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

    public RevMergeWizardControl()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.radioButton1 = new System.Windows.Forms.RadioButton();
      this.label1 = new System.Windows.Forms.Label();
      this.radioButton3 = new System.Windows.Forms.RadioButton();
      this.label3 = new System.Windows.Forms.Label();
      this.radioButton2 = new System.Windows.Forms.RadioButton();
      this.label2 = new System.Windows.Forms.Label();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // radioButton1
      // 
      this.radioButton1.AutoSize = true;
      this.radioButton1.Location = new System.Drawing.Point(3, 3);
      this.radioButton1.Name = "radioButton1";
      this.radioButton1.Size = new System.Drawing.Size(85, 17);
      this.radioButton1.TabIndex = 0;
      this.radioButton1.TabStop = true;
      this.radioButton1.Text = "radioButton1";
      this.radioButton1.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(23, 23);
      this.label1.Margin = new System.Windows.Forms.Padding(23, 0, 3, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(400, 26);
      this.label1.TabIndex = 1;
      this.label1.Text = "label1";
      // 
      // radioButton3
      // 
      this.radioButton3.AutoSize = true;
      this.radioButton3.Location = new System.Drawing.Point(3, 101);
      this.radioButton3.Name = "radioButton3";
      this.radioButton3.Size = new System.Drawing.Size(85, 17);
      this.radioButton3.TabIndex = 4;
      this.radioButton3.TabStop = true;
      this.radioButton3.Text = "radioButton4";
      this.radioButton3.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(23, 121);
      this.label3.Margin = new System.Windows.Forms.Padding(23, 0, 3, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(400, 26);
      this.label3.TabIndex = 5;
      this.label3.Text = "label4";
      // 
      // radioButton2
      // 
      this.radioButton2.AutoSize = true;
      this.radioButton2.Location = new System.Drawing.Point(3, 52);
      this.radioButton2.Name = "radioButton2";
      this.radioButton2.Size = new System.Drawing.Size(85, 17);
      this.radioButton2.TabIndex = 2;
      this.radioButton2.TabStop = true;
      this.radioButton2.Text = "radioButton2";
      this.radioButton2.UseVisualStyleBackColor = true;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(23, 72);
      this.label2.Margin = new System.Windows.Forms.Padding(23, 0, 3, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(400, 26);
      this.label2.TabIndex = 3;
      this.label2.Text = "label2";
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.AutoSize = true;
      this.flowLayoutPanel1.Controls.Add(this.radioButton1);
      this.flowLayoutPanel1.Controls.Add(this.label1);
      this.flowLayoutPanel1.Controls.Add(this.radioButton2);
      this.flowLayoutPanel1.Controls.Add(this.label2);
      this.flowLayoutPanel1.Controls.Add(this.radioButton3);
      this.flowLayoutPanel1.Controls.Add(this.label3);
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(426, 147);
      this.flowLayoutPanel1.TabIndex = 0;
      // 
      // RevMergeWizardControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Name = "RevMergeWizardControl";
      this.Size = new System.Drawing.Size(429, 150);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
