/*
 * Edits one ValidationRule of an entity. When the form is shown, the rule is loaded into the
 * controls. As choices change, dependent controls are enabled or disabled. On OK, the input is
 * validated and the attribute, message and a new RuleInfo of the chosen kind are written back to
 * the rule. The rule-kind radio buttons share one panel, so WinForms lets only one be checked at a
 * time. DisenableControls is the one place that recomputes enabled state; the checkbox and radio
 * handlers and the end of loading all call it. The dialog is read-only unless the entity is both
 * persistable and editable.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.RegularExpressions;

namespace Zenranix.Modeler.DomainModels
{
	public partial class ValidationRuleEditor : Zenranix.Modeler.Utility.ModelerForm
	{
		/// <summary>
		/// The rule's container; its attributes fill all four attribute combo boxes.
		/// </summary>
		readonly IEntity entity;
		readonly ValidationRule rule;
		readonly bool editable;

		public ValidationRuleEditor( ValidationRule rule )
		{
			entity = rule.Container;
			this.rule = rule;
			// Computed once here, so a later change to the entity does not reach an open dialog.
			editable = entity.Persistable && entity.Editable;
			InitializeComponent();
			// In read-only mode OK is hidden, but Cancel still closes the form through the
			// DialogResult set in the designer.
			if( !editable )
			{
				btnOk.Visible = false;
				btnCancel.Text = "Close";
			}
			// Nothing is checked yet at this point, so every rule-specific control starts disabled
			// until the Shown handler loads the rule.
			DisenableControls();
		}

		#region Private methods

		private void DisenableControls()
		{
			// Disabling a group box also disables all its children, whatever the checks below
			// compute.
			groupBox1.Enabled = editable;
			groupBox2.Enabled = editable;

			rbnEqualsAttribute.Enabled =
				rbnEquals.Checked;
			rbnEqualsValue.Enabled =
				rbnEquals.Checked;

			// A field needs both its rule kind and its Value/Attribute choice. For example, Equals
			// with Attribute chosen enables cmbEqualsAttr and disables txtEqualsValue.
			cmbEqualsAttr.Enabled =
				rbnEquals.Checked
				&& rbnEqualsAttribute.Checked;
			txtEqualsValue.Enabled =
				rbnEquals.Checked
				&& rbnEqualsValue.Checked;

			txtMaxLength.Enabled =
				rbnMaxLength.Checked;

			btnSelectRegEx.Enabled =
				rbnRegularExpression.Checked;

			chkSmaller.Enabled =
				rbnRange.Checked;
			// Each range bound needs Range plus its own checkbox: the max side follows chkSmaller
			// (<=) and the min side follows chkGreater (>=).
			rbnRangeMaxValue.Enabled =
				rbnRange.Checked
				&& chkSmaller.Checked;
			txtRangeMaxValue.Enabled =
				rbnRange.Checked
				&& chkSmaller.Checked
				&& rbnRangeMaxValue.Checked;
			rbnRangeMaxAttribute.Enabled =
				rbnRange.Checked
				&& chkSmaller.Checked;
			cmbRangeMaxAttr.Enabled =
				rbnRange.Checked
				&& chkSmaller.Checked
				&& rbnRangeMaxAttribute.Checked;

			chkGreater.Enabled =
				rbnRange.Checked;
			rbnRangeMinValue.Enabled =
				rbnRange.Checked
				&& chkGreater.Checked;
			txtRangeMinValue.Enabled =
				rbnRange.Checked
				&& chkGreater.Checked
				&& rbnRangeMinValue.Checked;
			rbnRangeMinAttribute.Enabled =
				rbnRange.Checked
				&& chkGreater.Checked;
			cmbRangeMinAttr.Enabled =
				rbnRange.Checked
				&& chkGreater.Checked
				&& rbnRangeMinAttribute.Checked;
		}

		private void btnOk_Click( object sender, EventArgs e )
		{			
			// Keeps a read-only rule unchanged even if this handler is reached.
			if( !editable )
			{
				return;
			}

			if( !ValidateInput() )
			{
				return;
			}

			// ValidateInput has already rejected an empty attribute selection before this cast.
			rule.AttributeId = ( ( Attr )cmbMembers.SelectedItem ).Identifier;
			rule.GridMessage = txtMessage.Text;

			// Each kind replaces RuleInfo with a new object; the buttons are exclusive, so at most
			// one of these branches runs.
			if( rbnRequired.Checked )
			{
				rule.RuleInfo = new RequiredRuleInfo( rule );
			}

			if ( rbnUnique.Checked )
			{
				rule.RuleInfo = new UniqueRuleInfo( rule );
			}

			if( rbnEquals.Checked )
			{
				EqualsToRuleInfo ruleInfo = new EqualsToRuleInfo( rule );
				ruleInfo.UseValue = rbnEqualsValue.Checked;
				ruleInfo.EqualsToValue = txtEqualsValue.Text;
				// The typed value and any selected attribute are both stored whatever UseValue
				// says, so switching later keeps both.
				if( cmbEqualsAttr.SelectedItem != null )
				{
					ruleInfo.EqualsToAttribute = ( Attr )cmbEqualsAttr.SelectedItem;
				}
				rule.RuleInfo = ruleInfo;
			}

			if( rbnMaxLength.Checked )
			{
				MaxLengthRuleInfo ruleInfo = new MaxLengthRuleInfo( rule );
				// Text that is not an int or overflows leaves 0; for example "abc" or
				// "99999999999" both store 0.
				ruleInfo.MaxLength = 0;
				try
				{
					ruleInfo.MaxLength = int.Parse( txtMaxLength.Text );
				}
				catch( FormatException )
				{ }
				catch( OverflowException )
				{ }
				rule.RuleInfo = ruleInfo;
			}

			if( rbnRange.Checked )
			{
				RangeRuleInfo ruleInfo = new RangeRuleInfo( rule );
				ruleInfo.UseMaxValue = rbnRangeMaxValue.Checked;
				ruleInfo.UseMinValue = rbnRangeMinValue.Checked;
				ruleInfo.MaxValue = txtRangeMaxValue.Text;
				ruleInfo.MinValue = txtRangeMinValue.Text;
				if( cmbRangeMinAttr.SelectedItem != null )
				{
					ruleInfo.MinAttributeId = ( ( Attr )cmbRangeMinAttr.SelectedItem ).Identifier;
				}
				if( cmbRangeMaxAttr.SelectedItem != null )
				{
					ruleInfo.MaxAttributeId = ( ( Attr )cmbRangeMaxAttr.SelectedItem ).Identifier;
				}
				// Both boxes give Between, only <= gives SmallerThanOrEqualTo, and anything else,
				// including neither box checked, gives GreaterThanOrEqualTo.
				if( chkSmaller.Checked && chkGreater.Checked )
				{
					ruleInfo.TypeOfRange = RangeType.Between;
				}
				else if( chkSmaller.Checked )
				{
					ruleInfo.TypeOfRange = RangeType.SmallerThanOrEqualTo;
				}
				else
				{
					ruleInfo.TypeOfRange = RangeType.GreaterThanOrEqualTo;
				}
				rule.RuleInfo = ruleInfo;
			}

			if( rbnRegularExpression.Checked )
			{
				RegExRuleInfo ruleInfo = new RegExRuleInfo( rule );
				ruleInfo.RegExIdentifier = RegularExpressionIdentifier.FromString( txtRegEx.Text );
				rule.RuleInfo = ruleInfo;
			}

			// Setting DialogResult before Close lets the caller of ShowDialog see OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private bool ValidateInput()
		{
			// On failure an error is shown and false keeps the dialog open with its input.
			if( cmbMembers.SelectedItem == null )
			{
				Utility.Dialogs.Error( "Please select an attribute." );
				return false;
			}

			if( rbnRegularExpression.Checked 
				&& txtRegEx.Text == "" )
			{
				Utility.Dialogs.Error( "Please select a regular expression." );
				return false;
			}

			return true;
		}

		private void radioButton_CheckedChanged( object sender, EventArgs e )
		{
			DisenableControls();
		}

		private void ValidationRuleEditor_Shown( object sender, EventArgs e )
		{
			txtMessage.Text = rule.GridMessage;

			// The same attribute objects go into all four combos, so stored attributes can be
			// selected by object below.
			foreach( IAttr member in entity.GetAttributes( true, true, false ) )
			{
				cmbMembers.Items.Add( member );				
				cmbEqualsAttr.Items.Add( member );
				cmbRangeMinAttr.Items.Add( member );
				cmbRangeMaxAttr.Items.Add( member );
			}
			// Resolves the stored attribute identifier against the rule; the combo shows it only
			// if the resolved object is among the items.
			cmbMembers.SelectedItem = Common.IdentifierUtil.ApplyResolve<IAttr>( rule.AttributeId, rule );

			// Defaults come first: Required as the kind and Value for each comparison. The checks
			// below then override them from the stored RuleInfo type.
			rbnRequired.Checked = true;
			rbnRangeMinValue.Checked = true;
			rbnRangeMaxValue.Checked = true;
			rbnEqualsValue.Checked = true;
			if( rule.RuleInfo is RequiredRuleInfo )
			{
				rbnRequired.Checked = true;
			}

			if ( rule.RuleInfo is UniqueRuleInfo )
			{
				rbnUnique.Checked = true;
			}

			if( rule.RuleInfo is RangeRuleInfo )
			{
				rbnRange.Checked = true;
				RangeRuleInfo ruleInfo = ( RangeRuleInfo )rule.RuleInfo;
				rbnRangeMinValue.Checked = ruleInfo.UseMinValue;
				rbnRangeMaxValue.Checked = ruleInfo.UseMaxValue;
				// Value and Attribute share a panel, so exactly one of the pair ends up checked.
				rbnRangeMinAttribute.Checked = !ruleInfo.UseMinValue;
				rbnRangeMaxAttribute.Checked = !ruleInfo.UseMaxValue;
				txtRangeMinValue.Text = ruleInfo.MinValue;
				txtRangeMaxValue.Text = ruleInfo.MaxValue;
				if( ruleInfo.TypeOfRange == RangeType.GreaterThanOrEqualTo )
				{
					chkGreater.Checked = true;
				}
				if( ruleInfo.TypeOfRange == RangeType.SmallerThanOrEqualTo )
				{
					chkSmaller.Checked = true;
				}
				if( ruleInfo.TypeOfRange == RangeType.Between)
				{
					chkSmaller.Checked = chkGreater.Checked = true;
				}
				if( !( ruleInfo.MinAttributeId == null ) )
				{
					cmbRangeMinAttr.SelectedItem = ruleInfo.MinAttribute;
				}
				if( !( ruleInfo.MaxAttributeId == null ) )
				{
					cmbRangeMaxAttr.SelectedItem = ruleInfo.MaxAttribute;
				}
			}

			if( rule.RuleInfo is EqualsToRuleInfo )
			{
				rbnEquals.Checked = true;
				EqualsToRuleInfo ruleInfo = ( EqualsToRuleInfo )rule.RuleInfo;
				rbnEqualsValue.Checked = ruleInfo.UseValue;
				rbnEqualsAttribute.Checked = !ruleInfo.UseValue;
				txtEqualsValue.Text = ruleInfo.EqualsToValue;				
				if( !( ruleInfo.EqualsToAttributeId == null ) )
				{
					cmbEqualsAttr.SelectedItem = ruleInfo.EqualsToAttribute;
				}				
			}

			if( rule.RuleInfo is RegExRuleInfo )
			{
				rbnRegularExpression.Checked = true;
				// Concatenating with "" turns a null identifier into an empty string.
				txtRegEx.Text = "" + ( ( RegExRuleInfo )rule.RuleInfo ).RegExIdentifier;
			}

			if( rule.RuleInfo is MaxLengthRuleInfo )
			{
				rbnMaxLength.Checked = true;
				txtMaxLength.Text = ( ( MaxLengthRuleInfo )rule.RuleInfo ).MaxLength.ToString();
			}

			// Recomputes enabled state once all stored values and checks are in place.
			DisenableControls();
		}			

		private void chkGreater_CheckedChanged( object sender, EventArgs e )
		{
			DisenableControls();
		}

		private void chkSmaller_CheckedChanged( object sender, EventArgs e )
		{
			DisenableControls();
		}

		private void btnSelectRegEx_Click( object sender, EventArgs e )
		{
			// Resolves the current text so the selector opens with that expression pre-selected.
			RegularExpression cur = Common.IdentifierUtil.ApplyResolve<RegularExpression>( RegularExpressionIdentifier.FromString( txtRegEx.Text ), rule );
			Utility.Option<RegularExpression> r = Common.CommonSelectors.SelectDocument<RegularExpression>( rule, cur, true, null, null, Projects.ModuleCategory.SystemAndUser );
			// Without a value the text is left as it was; a null selection clears it.
			if ( r.HasValue )
			{
				txtRegEx.Text = ( r.Value == null ) ? "" : r.Value.Identifier.ToString();
			}
		}

		#endregion
	}
}
