/*
 * Checks a value against one of three candidate sets: a subquery, a list of constant expressions,
 * or a variable. Each pass first handles the tested value through PredicateExpr and then picks a
 * single form in priority order: subquery if it is set, else the constants if there are any, else
 * the variable. The variable is dereferenced without a null check, so one of the three must be
 * present.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class InExpr : PredicateExpr
	{
		private SubQuery subQuery;
		private readonly List<Expr> constants;
		private VariableExpr variable;

		/// <summary>
		/// The set is attached afterwards through SubQuery, Constants or Variable.
		/// </summary>
		internal InExpr(Expr value)
			: base(value)
		{
			subQuery = null;
			constants = new List<Expr>();
			variable = null;
		}

		internal SubQuery SubQuery
		{
			get { return subQuery; }
			set { subQuery = value; }
		}

		internal List<Expr> Constants
		{
			get { return constants; }
		}

		internal VariableExpr Variable
		{
			get { return variable; }
			set { variable = value; }
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			base.PostProcess(context, scope);
			if (subQuery != null)
			{
				subQuery.PostProcess(context, scope);
			}
			else if (constants.Count > 0)
			{
				foreach (Expr constant in constants)
				{
					constant.PostProcess(context, scope);
				}
			}
			else
			{
				variable.PostProcess(context, scope);
			}
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			base.CollectIdentifiers(identifiers);
			if (subQuery != null)
			{
				subQuery.CollectIdentifiers(identifiers);
			}
			else if (constants.Count > 0)
			{
				foreach (Expr constant in constants)
				{
					constant.CollectIdentifiers(identifiers);
				}
			}
			else
			{
				variable.CollectIdentifiers(identifiers);
			}
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			base.CheckForErrors(context, errors);
			if (subQuery != null)
			{
				subQuery.CheckForErrors(context, errors);
			}
			else if (constants.Count > 0)
			{
				foreach (Expr constant in constants)
				{
					constant.CheckForErrors(context, errors);
				}
			}
			else
			{
				DataType variableType = variable.GetExprType(context);
				// When the variable's type is unknown, both type checks are skipped and only the
				// variable's own errors are reported.
				if (variableType.IsKnown)
				{
					if (!variable.GetExprType(context).IsRange)
					{
						errors.AddError("Variable should have a range type.", variable.Range);
					}
					else
					{
						// ToSingle gives the element type of the range, and the tested Value is
						// checked against that type.
						CheckType(context, errors, Value, variable.GetExprType(context).ToSingle());
					}
				}
				variable.CheckForErrors(context, errors);
			}
		}
	}
}
