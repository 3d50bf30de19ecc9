/*
 * Describes a validation rule on an entity: the attribute it checks, a translatable message, and a
 * RuleInfo giving the rule's kind. Setters for the attribute and the rule kind go through
 * UndoManager.PropDo. CollectUsages and CollectTexts report what the rule references and its
 * message text. Check verifies that the attribute belongs to the entity, is not calculated and has
 * a message, then delegates to the RuleInfo.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using System.Linq;
using Zenranix.Modeler.Properties;
using MicroFlows = Zenranix.Modeler.MicroFlows;

namespace Zenranix.Modeler.DomainModels
{
	[FocusObject, ModelClass("DomainModels", "ValidationRule"), ]
	public class ValidationRule : DocumentObject<IEntity>, IHasTexts
	{
		private readonly UndoAware<RuleInfo> _ruleInfo;
		private readonly UndoAware<AttributeIdentifier> _attributeId;
		private Text messageText;

		public ValidationRule(IEntity entity) 
			: base(entity)
		{
			// Each new rule starts as a Required rule owned by this instance; this constructor
			// leaves the attribute unset.
			_ruleInfo = new UndoAware<RuleInfo>(this, new RequiredRuleInfo(this));
			_attributeId = new UndoAware<AttributeIdentifier>(this, null);
			messageText = new Text(this, "");
		}

		/// <summary>
		/// Takes the owning entity from the attribute's Container and stores the attribute's
		/// identifier.
		/// </summary>
		public ValidationRule(Attr attr)
			: base(attr.Container)
		{
			_ruleInfo = new UndoAware<RuleInfo>(this, new RequiredRuleInfo(this));
			_attributeId = new UndoAware<AttributeIdentifier>(this, attr.Identifier);
			messageText = new Text(this, "");
		}

		[ModelProperty(Name = "Message", RetentionType = RetentionType.Always)]
		public Text MessageText
		{
			get { return messageText; }
			internal set { this.messageText = value; }
		}

		/// <summary>
		/// Edits the CurrentText of the same Text object that MessageText returns.
		/// </summary>
		public string GridMessage
		{
			get { return messageText.CurrentText; }
			set { messageText.CurrentText = value; }
		}

		[ModelProperty(Name = "Attribute", RetentionType = RetentionType.Always)]
		public AttributeIdentifier AttributeId
		{
			get { return _attributeId.Value; }
			set { UndoManager.PropDo(this, "attribute", () => _attributeId.Value = value); }
		}

		[ModelProperty(Name = "RuleInfo", RetentionType = RetentionType.Always)]
		public RuleInfo RuleInfo
		{
			get { return _ruleInfo.Value; }
			set { UndoManager.PropDo(this, "type", () => _ruleInfo.Value = value); }
		}
		
		[UIContainer]
		public IEntity UIContainer
		{
			get { return Container; }
		}

		internal void CollectUsages(Usages usages)
		{
			// The attribute is always recorded, and the rule kind decides which further
			// identifiers count as usages; a range rule, for example, adds both its maximum and
			// minimum attribute identifiers.
			usages.AddUsage(this, AttributeId, "Attribute");
			var rule = RuleInfo;
			if (rule is RegExRuleInfo)
			{
				usages.AddUsage(this, ((RegExRuleInfo)rule).RegExIdentifier);
			}
			else if (rule is RangeRuleInfo)
			{
				var rangeRule = (RangeRuleInfo)rule;
				usages.AddUsage(this, rangeRule.MaxAttributeId);
				usages.AddUsage(this, rangeRule.MinAttributeId);
			}
			else if (rule is EqualsToRuleInfo)
			{
				usages.AddUsage(this, ((EqualsToRuleInfo)rule).EqualsToAttributeId);
			}

		}

		public void CollectTexts(TextOccurrences occurrences)
		{
			occurrences.AddOccurrence(this, MessageText);
		}

		internal void Check(Problems problems)
		{
			IAttr attribute = IdentifierUtil.Resolve(AttributeId, this);
			// The attribute must be among those returned by GetAttributes(true, true, false) on
			// the owning entity, which the error message describes as the entity or a
			// generalization.
			if(Container.GetAttributes(true, true, false).All(a => a != attribute))
			{	
				problems.AddError("Attribute '{0}' is not an attribute of entity '{1}' or a generalization.", AttributeId.Name, Container.Name).At(this);	
			}
			// The attribute counts as calculated only when its microflow identifier still
			// resolves.
			if (attribute.MicroflowId != null && IdentifierUtil.Resolve(attribute.MicroflowId, this) != null)
			{
				problems.AddError("Calculated attributes cannot have validation rules.").At(this);
			}
			// An empty message only warns, and the warning names the attribute.
			MessageText.WarningIfEmpty(problems, this, "Message", "Empty validation rule message of {0}", Description.TypeAndName(attribute, true, true));
			RuleInfo.Check(problems);
		}
	}
}
