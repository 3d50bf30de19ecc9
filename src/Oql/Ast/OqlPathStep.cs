/*
 * Path steps form a singly linked chain, in which each step holds the next one through NextStep.
 * Steps that can continue a path (TableAliasStep, AssociationStep, MetaObjectStep) store a next
 * step. Terminal steps always return null and ignore the setter. Type and LastStep queries walk to
 * the end of the chain, so the path's type is the type of its final step: for example, an entity
 * step followed by an association step and an attribute step has the attribute's type. Steps built
 * from model elements subscribe to identifier Changed events and rewrite their source tokens when
 * the element is renamed.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Oql.Ast
{
	internal abstract class OqlPathStep
	{
		internal abstract OqlPathStep NextStep { get; set; }

		/// <summary>
		/// Follows NextStep to the end of the chain; a step with no next step returns itself.
		/// </summary>
		internal abstract OqlPathStep LastStep { get; }

		internal abstract DataType GetStepType(IHasContext context);

		/// <summary>
		/// Adds the model identifiers this step and the steps after it refer to, in chain order.
		/// </summary>
		internal abstract void CollectIdentifiers(List<Identifier> identifiers);
	}

	/// <summary>
	/// Terminal step whose type is fixed when it is built.
	/// </summary>
	internal class ColumnStep : OqlPathStep
	{
		private readonly DataType type;

		internal ColumnStep(DataType type)
		{
			this.type = type;
		}

		internal override OqlPathStep NextStep
		{
			get { return null; }
			set { }
		}

		internal override OqlPathStep LastStep
		{
			get { return this; }
		}

		internal override DataType GetStepType(IHasContext context)
		{
			return type;
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
		}
	}

	/// <summary>
	/// Terminal step that refers to a SELECT column by its alias. Its type is read again from that
	/// column's expression on each call, so it follows later changes to the expression.
	/// </summary>
	internal class ColumnAliasStep : OqlPathStep
	{
		private readonly SelectColumn selectColumn;

		internal ColumnAliasStep(SelectColumn selectColumn)
		{
			this.selectColumn = selectColumn;
		}

		internal override OqlPathStep NextStep
		{
			get { return null; }
			set { }
		}

		internal override OqlPathStep LastStep
		{
			get { return this; }
		}

		internal override DataType GetStepType(IHasContext context)
		{
			return selectColumn.Expression.GetExprType(context);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
		}
	}

	/// <summary>
	/// Starts a path at a FROM alias. It has no type of its own, so with no next step the result is
	/// Unknown, and it contributes no identifiers itself.
	/// </summary>
	internal class TableAliasStep : OqlPathStep
	{
		private FromElement fromElement;
		private OqlPathStep step;

		internal TableAliasStep(FromElement fromElement)
		{
			this.fromElement = fromElement;
			step = null;
		}

		internal override OqlPathStep NextStep
		{
			get { return step; }
			set { step = value; }
		}

		internal override OqlPathStep LastStep
		{
			get
			{
				if (step != null)
				{
					return step.LastStep;
				}
				return this;
			}
		}

		internal override DataType GetStepType(IHasContext context)
		{
			if (step != null)
			{
				return step.GetStepType(context);
			}
			return DataType.Unknown;
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			if (step != null)
			{
				step.CollectIdentifiers(identifiers);
			}
		}
	}

	/// <summary>
	/// Terminal step whose type is the object type of the given entity, resolved in the context
	/// passed at each call.
	/// </summary>
	internal class IdStep : OqlPathStep
	{
		private readonly EntityIdentifier metaObjectId;

		internal IdStep(EntityIdentifier metaObjectId)
		{
			this.metaObjectId = metaObjectId;
		}

		internal override OqlPathStep NextStep
		{
			get { return null; }
			set { }
		}

		internal override OqlPathStep LastStep
		{
			get { return this; }
		}

		internal override DataType GetStepType(IHasContext context)
		{
			return DataType.Object(metaObjectId, context);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
		}
	}

	/// <summary>
	/// Terminal step for an attribute. Its type is taken once from the attribute at construction.
	/// </summary>
	internal class AttributeStep : OqlPathStep
	{
		private readonly IToken attributeNameToken;
		private readonly AttributeIdentifier attributeId;
		private readonly DataType myType;

		internal AttributeStep(IToken attributeNameToken, IAttr attribute)
		{
			this.attributeNameToken = attributeNameToken;
			attributeId = attribute.Identifier;
			// A rename of the attribute writes the new name back into the token, passed through
			// PathIdentifier.ValidName.
			attributeId.Changed += () => this.attributeNameToken.Text =
				PathIdentifier.ValidName(attributeId.Name);
			myType = DataType.FromAttribute(attribute);
		}

		internal AttributeIdentifier AttributeId
		{
			get { return attributeId; }
		}

		internal override OqlPathStep NextStep
		{
			get { return null; }
			set { }
		}

		internal override OqlPathStep LastStep
		{
			get { return this; }
		}

		internal override DataType GetStepType(IHasContext context)
		{
			return myType;
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			identifiers.Add(attributeId);
		}
	}

	internal class AssociationStep : OqlPathStep
	{
		private readonly IToken moduleNameToken;
		private readonly IToken associationNameToken;
		private readonly AssociationIdentifier associationId;
		private OqlPathStep step;
		private readonly DataType myType;

		/// <summary>
		/// The type without a next step is the entity on the other side of the association, seen
		/// from contextObject; it is Unknown when OtherSide returns null.
		/// </summary>
		internal AssociationStep(IToken moduleNameToken, IToken associationNameToken, IEntity contextObject, IAssociation association)
		{
			this.moduleNameToken = moduleNameToken;
			this.associationNameToken = associationNameToken;
			associationId = association.Identifier;
			associationId.Changed += () =>
                {
                    // Both the module token and the association token are rewritten from the
                    // identifier's parent and its own name.
                    this.moduleNameToken.Text = PathIdentifier.ValidName(associationId.ParentId.Name);
                    this.associationNameToken.Text = PathIdentifier.ValidName(associationId.Name);
                };
			step = null;
			IEntity otherSide = association.OtherSide(contextObject);
			myType = otherSide == null ? DataType.Unknown : DataType.Object(otherSide);
		}

		internal override OqlPathStep NextStep
		{
			get { return step; }
			set { step = value; }
		}

		internal override OqlPathStep LastStep
		{
			get
			{
				if (step != null)
				{
					return step.LastStep;
				}
				return this;
			}
		}

		internal override DataType GetStepType(IHasContext context)
		{
			if (step != null)
			{
				return step.GetStepType(context);
			}
			return myType;
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			identifiers.Add(associationId);
			if (step != null)
			{
				step.CollectIdentifiers(identifiers);
			}
		}
	}

	internal class MetaObjectStep : OqlPathStep
	{
		private readonly IToken moduleNameToken;
		private readonly IToken metaObjectNameToken;
		private readonly EntityIdentifier metaObjectId;
		private readonly bool wasFoundInScope;
		private OqlPathStep step;

		/// <summary>
		/// wasFoundInScope is only stored here and exposed through WasFoundInScope.
		/// </summary>
		internal MetaObjectStep(IToken moduleNameToken, IToken metaObjectNameToken, IEntity metaObject, bool wasFoundInScope)
		{
			this.moduleNameToken = moduleNameToken;
			this.metaObjectNameToken = metaObjectNameToken;
			metaObjectId = metaObject.Identifier;
			this.metaObjectId.Changed += () =>
                {
                    // The module name is looked up again from the entity's module at the time of
                    // each change.
                    this.moduleNameToken.Text = PathIdentifier.ValidName(((IDocumentObject)metaObject).GetModule().Identifier.Name);
                    this.metaObjectNameToken.Text = PathIdentifier.ValidName(metaObjectId.Name);
                };
			this.wasFoundInScope = wasFoundInScope;
			step = null;
		}

		internal Identifier<IEntity> MetaObjectId
		{
			get { return metaObjectId; }
		}

		internal bool WasFoundInScope
		{
			get { return wasFoundInScope; }
		}

		internal override OqlPathStep NextStep
		{
			get { return step; }
			set { step = value; }
		}

		internal override OqlPathStep LastStep
		{
			get
			{
				if (step != null)
				{
					return step.LastStep;
				}
				return this;
			}
		}

		internal override DataType GetStepType(IHasContext context)
		{
			if (step != null)
			{
				return step.GetStepType(context);
			}
			// With no next step, the path's type is the entity's own object type.
			return DataType.Object(metaObjectId, context);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			identifiers.Add(metaObjectId);
			if (step != null)
			{
				step.CollectIdentifiers(identifiers);
			}
		}
	}

	/// <summary>
	/// Terminal step for an asterisk; its type is always Unknown, and it refers to no model
	/// element.
	/// </summary>
	internal class AllColumnsStep : OqlPathStep
	{
		internal AllColumnsStep()
		{
		}

		internal override OqlPathStep NextStep
		{
			get { return null; }
			set { }
		}

		internal override OqlPathStep LastStep
		{
			get { return this; }
		}

		internal override DataType GetStepType(IHasContext context)
		{
			return DataType.Unknown;
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
		}
	}
}
