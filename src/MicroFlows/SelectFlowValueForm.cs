using System;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.MicroFlows
{
	public partial class SelectFlowValueForm : ModelerForm
	{
		#region Members and constructor

		private readonly SequenceFlow flow;
		private readonly CaseValue value;

		/// <summary>
		/// Leaves flow null, so OK must not be used on this instance.
		/// </summary>
		public SelectFlowValueForm()
		{
			InitializeComponent();
		}

		public SelectFlowValueForm(SequenceFlow flow, ISplit split)
		{
			InitializeComponent();

			this.flow = flow;
			value = flow.CaseValue;

			// Fill dropdown
			foreach (CaseValue caseValue in split.GetCaseValues())
			{
				cmbValues.Items.Add(caseValue);
			}

			// NoCase means no value is chosen yet, so the first offered value is preselected. If
			// the split offers none, nothing is selected and OK reports an error.
			if (value is NoCase)
			{
				if (cmbValues.Items.Count > 0)
				{
					cmbValues.SelectedIndex = 0;
				}
			}
			else
			{
				// If the current value is not among the offered items, the combo box keeps no
				// selection.
				cmbValues.SelectedItem = value;
			}
		}

		#endregion Members and constructor

		/// <summary>
		/// Handles the Click event of the btnOk control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnOk_Click(object sender, EventArgs e)
		{
			// Validation
			if (cmbValues.SelectedItem == null)
			{
				Dialogs.Error("Please select a value first.");
				return;
			}

			// Save flow
			UndoManager.Do(flow, "set value of sequence flow", () => flow.CaseValue = (CaseValue) cmbValues.SelectedItem);

			// Close dialog
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
