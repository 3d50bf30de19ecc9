/*
 * Gives each validation rule a RuleInfo object that says what kind of check the rule is. RuleInfo
 * is an abstract base owned by a ValidationRule, with a display string, a Check hook, and an
 * UndoDo helper that records edits under a description naming the rule's attribute. The Required
 * and Unique kinds carry no settings. EqualsTo compares either with a fixed value or with another
 * attribute.
 */
using System;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "RuleInfo")]
	public abstract class RuleInfo : DocumentObject<ValidationRule>
	{
		public abstract string RuleAsString { get; }

		public abstract void Check(Problems problems);

		protected RuleInfo(ValidationRule rule)
			: base(rule)
		{
		}

		protected void UndoDo(Action code)
		{
			// The undo description is built from the container's AttributeId, so every edit to one
			// rule's info shares a label naming that attribute.
			UndoManager.Do(this, "change validation rule for " + Description.TypeAndName(Container.AttributeId, false, true), code);
		}
	}

	[ModelClass("DomainModels", "RequiredRuleInfo")]
	public class RequiredRuleInfo : RuleInfo
	{
		public RequiredRuleInfo(ValidationRule rule)
			: base(rule)
		{
		}

		public override string RuleAsString
		{
			get { return "Required"; }
		}

		public override void Check(Problems problems)
		{ }
	}

	[ModelClass("DomainModels", "UniqueRuleInfo")]
	public class UniqueRuleInfo : RuleInfo
	{
		public UniqueRuleInfo(ValidationRule rule)
			: base(rule)
		{
		}

		public override string RuleAsString
		{
			get { return "Unique"; }
		}

		public override void Check(Problems problems)
		{
		}
	}

	[ModelClass("DomainModels", "EqualsToRuleInfo")]
	public class EqualsToRuleInfo : RuleInfo
	{
		private readonly UndoAware<string> equalsToValue;

		private readonly UndoAware<AttributeIdentifier> equalsToAttribute;

		private readonly UndoAware<bool> useValue;

		/// <summary>
		/// A new rule compares with an empty value and no attribute, with UseValue on.
		/// </summary>
		public EqualsToRuleInfo(ValidationRule rule)
			: base(rule)
		{
			equalsToValue = new UndoAware<string>(this, "");
			equalsToAttribute = new UndoAware<AttributeIdentifier>(this, null);
			useValue = new UndoAware<bool>(this, true);
		}

		[ModelProperty(Name = "UseValue", RetentionType = RetentionType.Always)]
		public bool UseValue
		{
			get { return this.useValue.Value; }
			set { this.UndoDo(() => this.useValue.Value = value); }
		}

		[ModelProperty(Name = "Value", RetentionType = RetentionType.Always)]
		public string EqualsToValue
		{
			get { return equalsToValue.Value; }
			set { this.UndoDo(() => this.equalsToValue.Value = value); }
		}

		[ModelProperty(Name = "EqualsToAttribute", RetentionType = RetentionType.Always)]
		public AttributeIdentifier EqualsToAttributeId
		{
			get { return equalsToAttribute.Value; }
			set { this.UndoDo(() => this.equalsToAttribute.Value = value); }
		}

		/// <summary>
		/// Resolves EqualsToAttributeId on each read; the setter stores only the attribute's
		/// Identifier, through the UndoDo path of EqualsToAttributeId.
		/// </summary>
		public IAttr EqualsToAttribute
		{
			get { return IdentifierUtil.Resolve(EqualsToAttributeId, this); }
			set { EqualsToAttributeId = ObjectUtil.Apply(value, v => v.Identifier, null);  }
		}

		public override string RuleAsString
		{
			get
			{
				// Shows either the value or the attribute name, depending on UseValue. With
				// UseValue false and no attribute set the text is "Equal to ?"; with UseValue true
				// and value 5 it is "Equal to 5".
				var attribute = EqualsToAttributeId != null ? EqualsToAttributeId.Name : "?";
				return "Equal to " + (UseValue ? EqualsToValue : attribute); 
			}
		}

		public override void Check(Problems problems)
		{
		}
	}
}
