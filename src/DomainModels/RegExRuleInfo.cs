/*
 * Models a validation rule that refers to a named regular expression through an undo-aware
 * identifier that starts as null.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "RegExRuleInfo")]
	public class RegExRuleInfo : RuleInfo
	{
		public RegExRuleInfo(ValidationRule rule) : base(rule)
		{
			regExIdentifier = new UndoAware<RegularExpressions.RegularExpressionIdentifier>(this, null);
		}

		public override string RuleAsString
		{
			get 
			{
				// Shows "?" while no expression is chosen.
				return "Regex: " + (RegExIdentifier != null ? RegExIdentifier.Name : "?");
			}
		}
		
		public override void Check(Problems problems)
		{
			// The owning attribute is resolved only to name it in the error, which is recorded
			// when the identifier is still null.
			IAttr attribute = IdentifierUtil.Resolve<IAttr>(this.Container.AttributeId, this);

			if (RegExIdentifier == null)
			{
				problems.AddError("No regular expression specified.", attribute.Name).At(this);
			}
		}

		[ModelProperty("RegExIdentifier", RetentionType.Document)]
		public RegularExpressions.RegularExpressionIdentifier RegExIdentifier 
		{ 
			get
			{
				return regExIdentifier.Value;
			}	
			set
			{
				UndoDo(() => { regExIdentifier.Value = value; });
			}
		}
		
		readonly UndoAware<RegularExpressions.RegularExpressionIdentifier> regExIdentifier;
	}
}
