/*
 * Represents an enumeration value in a microflow expression, keeping the parser token and an
 * identifier parsed from the token's text in step, so that a change to the identifier rewrites the
 * token text. The expression's type is the identifier's parent enumeration. The identifier is
 * handed out during identifier collection, and an error is reported when it cannot be resolved in
 * the given context.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	/// <summary>
	/// An expression that represents an enumeration value.
	/// </summary>
	public class EnumerationValueExpr : Expr
	{
		private readonly IToken enumValueToken;
		private readonly EnumerationValueIdentifier enumerationValueId;

		public EnumerationValueExpr(IToken enumValueToken)
		{
			this.enumValueToken = enumValueToken;
			this.enumerationValueId = EnumerationValueIdentifier.FromString(enumValueToken.Text);
			// The handler writes the identifier's new string form back into the token, so
			// EnumerationValueName, which reads the token text, follows any later change to the
			// identifier.
			enumerationValueId.Changed += delegate { enumValueToken.Text = enumerationValueId.ToString(); };
		}

		internal string EnumerationValueName
		{
			// Takes the text after the last dot, so "Module.Color.Red" gives "Red"; text without a
			// dot makes LastIndexOf return -1 and yields the whole text.
			get { return enumValueToken.Text.Substring(enumValueToken.Text.LastIndexOf('.') + 1); }
		}

		internal override DataType GetDataType(IHasContext context)
		{
			// The cast expects ParentId to be an EnumerationIdentifier; any other identifier type
			// makes this throw InvalidCastException.
			return DataType.FromEnumerationId((EnumerationIdentifier)enumerationValueId.ParentId, context);
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			// Nothing to do.
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			identifiers.Add(enumerationValueId);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			EnumerationValue enumValue = IdentifierUtil.Resolve<EnumerationValue>(enumerationValueId, context);
			if (enumValue == null)
				errors.AddError(string.Format("Unknown {0}.", Description.TypeAndName(enumerationValueId, true, true)), Range);
		}

		internal override void FixConstants(string sharedModuleName)
		{

		}
	}
}
