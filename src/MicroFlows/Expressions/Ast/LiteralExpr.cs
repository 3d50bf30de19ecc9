/*
 * Holds a constant value whose runtime type alone decides its data type: null is empty, bool is
 * Boolean, long is Integer, double is Float and string is String. Any other value type, such as an
 * int or a decimal, is Unknown and is reported by CheckForErrors; a literal has no identifiers,
 * post-processing or constants of its own.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	/// <summary>
	/// An expression that represents a literal value.
	/// </summary>
	public class LiteralExpr : Expr
	{
		private readonly object value;

		internal LiteralExpr(object value)
		{
			this.value = value;
		}

		internal object Value
		{
			get { return this.value; }
		}

		internal override DataType GetDataType(IHasContext context)
		{
			if (value == null)
				return DataType.Empty;
			else if (value is bool)
				return DataType.Boolean;
			else if (value is long)
				return DataType.Integer;
			else if (value is double)
				return DataType.Float;
			else if (value is string)
				return DataType.String;
			else
				return DataType.Unknown;
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			// Nothing to do.
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			// Nothing to do.
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			// The message embeds the value's own string form, so the reported text depends on that
			// type's ToString.
			if (GetDataType(context).Kind == DataTypeKind.Unknown)
				errors.AddError("Unknown literal expression '" + value + "'.", Range);
		}

		internal override void FixConstants(string sharedModuleName)
		{
		}
	}
}
