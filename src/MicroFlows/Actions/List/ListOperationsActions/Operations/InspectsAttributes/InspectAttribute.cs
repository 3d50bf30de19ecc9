/*
 * Operations that pick elements of the first list whose chosen attribute equals an expression;
 * Filter yields a list of the same type and Find yields one object of the list's entity. The
 * attribute and expression are undoable properties. The attribute is checked against the list
 * entity's attributes without Binary and HashString ones, and the expression is checked and
 * post-processed in a context carrying the attribute's data type. The form adds an attribute combo
 * box and an expression editor below the list selector, and before a commit it clears an attribute
 * that no longer fits the selected list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.InspectsAttributes
{
	/// <summary>
	/// Base class for operations with an equality expression
	/// </summary>
	[ModelClass("Microflows", "InspectAttribute")]
	internal abstract class InspectAttribute : ListOperation, IPostprocess
	{
		/// <summary>
		/// Both start null, and Check reports a null attribute or expression as an error.
		/// </summary>
		private readonly UndoAware<MicroFlowExpression> _expression;
		private readonly UndoAware<AttributeIdentifier> _attributeId;

		protected InspectAttribute(ListOperationsAction container) : base(container)
		{
			_expression  = new UndoAware<MicroFlowExpression>(this, null);
			_attributeId = new UndoAware<AttributeIdentifier>(this, null);
		}

		[ModelProperty("Expression", RetentionType.Default)]
		public MicroFlowExpression Expression
		{
			get { return _expression.Value; }

			set
			{
				// Written through UndoManager.PropDo under the property name, unlike ListName,
				// whose setter writes its UndoAware value directly.
				UndoManager.PropDo(this, "expression", () => _expression.Value = value);
			}
		}

		/// <summary>
		/// Converts between the stored identifier and the attribute it names, for use by the combo
		/// box.
		/// </summary>
		private IAttr Attribute
		{
			get { return AttributeId.ApplyResolve(this); }
			set { AttributeId = value.Apply(v => v.Identifier); }
		}

		private static List<IAttr> GetValidAttributesForFindOrFilter(IEntity entity)
		{
			// Binary and HashString attributes are dropped, so neither Check nor the combo box
			// ever accepts them.
			return entity.GetAttributes(true, true, true).Where(a => a.Type != AttributeType.Binary && a.Type != AttributeType.HashString).ToList();
		}


		[ModelProperty("Attribute", RetentionType.Default)]
		public AttributeIdentifier AttributeId
		{
			get { return _attributeId.Value; }

			set
			{
				UndoManager.PropDo(this, "attribute", () => _attributeId.Value = value);
			}
		}

		public override void CollectUsages(Usages usages)
		{
			base.CollectUsages(usages);

			// Records the attribute under the 'Attribute' label, then the expression's own usages.
			usages.AddUsage(this, AttributeId, "Attribute");

			if (this.Expression != null)
				this.Expression.CollectUsages(this, usages, "");
		}

		/// <summary>
		/// Uses the same context as the editor, so the expression is post-processed against the
		/// attribute's data type.
		/// </summary>
		public void Postprocess()
		{
			if (Expression != null)
				Expression.PostProcess(this.GetMicroflowExpressionContext());
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

			var type = GetListType();
			// Returns early on a missing or unsuitable attribute, so the expression is checked
			// only once the attribute is valid; the base list errors have already been added.
			if (AttributeId == null)
			{
				problems.AddError("No attribute selected.").At(this);
				return;
			}
			IAttr attribute = AttributeId.Resolve(this);
			IEntity entity = type.Entity;
			// When the list type has no entity, the attribute is not compared against any list.
			if (entity != null && !GetValidAttributesForFindOrFilter(entity).Contains(attribute))
			{
				problems.AddError("{0} is not an attribute of {1}.", attribute.TypeAndName(false, true), entity.TypeAndName(true, true)).At(this);
				return;
			}
			if (Expression == null)
				problems.AddError("No equality expression entered.").At(this);
			else
				Expression.Check(this, problems, "Equals");
		}

		private MicroFlowExpressionContext GetMicroflowExpressionContext()
		{
			IAttr attribute = AttributeId.ApplyResolve(this);
			// The only type passed is the selected attribute's data type, or none when no
			// attribute resolves; the variables come from the container's scope.
			return new MicroFlowExpressionContext(
				this, false, Container.ScopeVariables,
				attribute != null ? new DataType[] { DataType.FromAttribute(attribute) } : new DataType[0]
				);
		}

		public override IFormPart GetFormPart(List<Variable> scopeVariables)
		{
			return new FormPart(this, scopeVariables);
		}

		public override void RenameVariable(string oldName, string newName)
		{
			base.RenameVariable(oldName, newName);

			// RenameVariable returns an expression, which replaces the stored one through the
			// undoable setter.
			if (Expression != null)
				Expression = Expression.RenameVariable(oldName, newName);
		}

		public override IEnumerable<string> GetUsedVariables()
		{
			IEnumerable<string> result = base.GetUsedVariables();

			// Variables referred to in the expression follow the list name; duplicates are not
			// removed.
			if (Expression != null)
				result = result.Concat(Expression.GetReferredVariables());

			return result;
		}

		private class FormPart : ListOperationFormPart
		{
			private readonly InspectAttribute inspectAttribute;

			public FormPart(InspectAttribute inspectAttribute, IList<Variable> scopeVariables) : base(inspectAttribute, scopeVariables)
			{
				this.inspectAttribute = inspectAttribute;				
			}

			public override void CollectControls(IGroup grp)
			{
				base.CollectControls(grp);
				AddAttributeSelector(grp);
				AddExpressionEditor(grp);
			}

			private void AddAttributeSelector(IGroup grp)
			{
				Common.DataType type = inspectAttribute.GetListType();
				List<IAttr> attributes = new List<IAttr>();
				// Without a list type the combo box gets an empty list of attributes.
				if (type.IsList)
				{
					IEntity entity = type.Entity;
					attributes = GetValidAttributesForFindOrFilter(entity);
				}
				// Items are shown by Name, and the getter and setter go through the Attribute
				// property.
				grp.AddComboBox("Attribute", attributes, (IAttr a) => a.Name).Get(() => inspectAttribute.Attribute).Set((IAttr v) => inspectAttribute.Attribute = v);
			}

			private void AddExpressionEditor(IGroup grp)
			{
				grp.AddExpressionEditor("Equals",
					PointerUtil.New<MicroFlowExpression>(() => inspectAttribute.Expression,
					v => inspectAttribute.Expression = v),
					() => inspectAttribute.GetMicroflowExpressionContext());
			}

			public override bool BeforeCommit()
			{
				// Clears a stale attribute before the base commit, which always allows the commit.
				ClearAttributeIfInvalid();
				return base.BeforeCommit();
			}

			private void ClearAttributeIfInvalid()
			{
				if (inspectAttribute.AttributeId == null) return;
				Common.DataType type = inspectAttribute.GetListType();
				if (type.IsList)
				{
					// The entity is resolved here from the entity id, while Check uses the type's
					// Entity.
					IEntity entity = type.EntityId.Resolve(inspectAttribute);
					if (entity != null && GetValidAttributesForFindOrFilter(entity).Contains(inspectAttribute.AttributeId.Resolve(inspectAttribute)))
						return;
				}
				// Reached when the type is not a list, its entity does not resolve or the
				// attribute is not among the valid ones; for example, switching to a list of
				// another entity drops an attribute that entity lacks.
				inspectAttribute.AttributeId = null;
			}
		}
	}

	/// <summary>
	/// Get all elements of ListVariable where attribute [Attribute] equals [Expression]
	/// </summary>
	[ModelClass("Microflows", "Filter")]
	internal class Filter : InspectAttribute
	{
		public Filter(ListOperationsAction container) : base(container)
		{
		}

		public override Common.DataType ResultDataType
		{
			get { return GetListType(); }
		}
	}

	/// <summary>
	/// Get the first element in the ListVariable that has attribute [Attribute] equal to [Expression]
	/// </summary>
	[ModelClass("Microflows", "Find")]
	internal class Find : InspectAttribute
	{
		public Find(ListOperationsAction container) : base(container)
		{
		}

		public override Common.DataType ResultDataType
		{
			get
			{
				DataType type = this.GetListType();
				// A first variable that is not a list gives Unknown instead of an object type.
				return type.IsList ? Common.DataType.Object(type.EntityId, this) : Common.DataType.Unknown;
			}
		}
	}
}
