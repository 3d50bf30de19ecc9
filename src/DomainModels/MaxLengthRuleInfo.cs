/*
 * Holds a maximum-length validation rule whose single integer limit, starting at 0, is kept in an
 * undo-aware field and written through UndoDo; Check adds no problems.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "MaxLengthRuleInfo")]
	public class MaxLengthRuleInfo : RuleInfo
	{
		public MaxLengthRuleInfo(ValidationRule rule) : base(rule)
		{
			maxLength = new UndoAware<int>(this, 0);
		}
		
		[ModelProperty("MaxLength", RetentionType.Document)]
		public int MaxLength 
		{ 
			get
			{
				return maxLength.Value;
			}	
			set
			{
				UndoDo(() => { maxLength.Value = value; });
			}
		}

		readonly UndoAware<int> maxLength;
		
		/// <summary>
		/// Renders as text such as "Maximum length = 50" for a limit of 50.
		/// </summary>
		public override string RuleAsString
		{
			get { return "Maximum length = " + MaxLength; }
		}

		public override void Check(Problems problems)
		{
		}
	}
}
