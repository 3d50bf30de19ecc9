/*
 * Wraps a parsed microflow expression with the token stream it was lexed from. When parsing fails,
 * it holds the parser's error message and position instead. FromString is the entry point: it
 * attaches the token stream whether parsing succeeds or throws a recognition error. ToString,
 * equality, variable listing and renaming therefore all work on raw token text rather than on the
 * syntax tree. PostProcess copies the reference permission and expected types from a context.
 * CheckForErrors then tests the tree's type against those expected types and runs the tree's own
 * checks, which Check condenses into a single project problem.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions.Ast;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;
using Enumerable = System.Linq.Enumerable;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	public class MicroFlowExpression
	{
		/// <summary>
		/// Only FromString assigns this, after construction; neither constructor sets it, so
		/// ToString, Tokens and GetReferredVariables depend on the instance having come from
		/// FromString.
		/// </summary>
		private Antlr.Runtime.CommonTokenStream tokens;
		private readonly Expr expr;
		/// <summary>
		/// Both this flag and expectedTypes keep their defaults (false, empty) until PostProcess
		/// runs on a valid expression; with no expected types, CheckForErrors skips the type test.
		/// </summary>
		private bool allowReferences;
		private List<DataType> expectedTypes;
		/// <summary>
		/// Set only by the error constructor; CheckForErrors reports these when there is no tree.
		/// </summary>
		private readonly string errorText;
		private readonly TextRange errorRange;

		internal MicroFlowExpression(Expr expr)
		{
			this.expr = expr;
			this.expectedTypes = new List<DataType>();
			this.errorText = null;
			this.errorRange = null;
		}

		internal MicroFlowExpression(string errorText, TextRange errorRange)
		{
			this.expr = null;
			this.expectedTypes = new List<DataType>();
			this.errorText = errorText;
			this.errorRange = errorRange;
		}

		public Expr Expression
		{
			get { return expr; }
		}

		/// <summary>
		/// An instance built from a parse error has a null tree, so this and every shape test below
		/// return false for it.
		/// </summary>
		public bool IsValid
		{
			get { return expr != null; }
		}

		public bool IsConstant
		{
			get { return expr is LiteralExpr; }
		}

		public bool IsEnumerationValue
		{
			get { return expr is EnumerationValueExpr; }
		}

		public bool IsVariable
		{
			get { return expr is VariableExpr; }
		}

		public bool IsToken
		{
			get { return expr is XasTokenExpr; }
		}

		internal IList<Antlr.Runtime.IToken> Tokens
		{ 
			get
			{
				return Enumerable.ToList(Enumerable.Cast<Antlr.Runtime.IToken>(this.tokens.GetTokens()));
			}
		}

		/// <summary>
		/// Equality and hashing both rely on the concatenated token text, so two expressions with
		/// the same text are equal whatever their post-processing state.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as MicroFlowExpression;
			return other != null && this.ToString().Equals(other.ToString());
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		/// <summary>
		/// Rebuilds the text from the current token texts, so token edits made by RenameVariable
		/// show up here.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			foreach (Antlr.Runtime.IToken token in tokens.GetTokens())
				sb.Append(token.Text);
			return sb.ToString();
		}

		public DataType GetExpressionType(IHasContext context)
		{
			return IsValid ? expr.GetDataType(context) : DataType.Unknown;
		}

		public string GetEnumerationValueName()
		{
			return IsEnumerationValue ? ((EnumerationValueExpr)expr).EnumerationValueName : "";
		}

		public void PostProcess(MicroFlowExpressionContext context)
		{
			if (IsValid)
			{
				this.allowReferences = context.AllowReferences;
				this.expectedTypes = new List<DataType>(context.ExpectedTypes);
				expr.PostProcess(context);
			}
		}

		public void CollectUsages(IDocumentObject origin, Usages usages, string propertyName = "")
		{
			if (IsValid)
			{
				var identifiers = new List<Identifier>();
				expr.CollectIdentifiers(origin, identifiers);
				foreach (var identifier in identifiers)
					usages.AddUsage(origin, identifier, propertyName);
			}
		}

		public void Check(IDocumentObject origin, Problems problems, string propertyName = "")
		{
			var errors = CheckForErrors(origin);
			if (errors.HasErrors)
				problems.AddError("Error(s) in microflow expression.").AtProperty(origin, propertyName);
			else if (errors.HasWarnings)
				problems.AddWarning("Warning(s) in microflow expression.").AtProperty(origin, propertyName);
		}

		/// <summary>
		/// Re-parses its own text to get an independent token stream and edits only the copy,
		/// leaving this instance unchanged; with oldName "Order" and newName "Sale", "$Order + 1"
		/// becomes "$Sale + 1".
		/// </summary>
		[Pure]
		public MicroFlowExpression RenameVariable(string oldName, string newName)
		{
			var copy = MicroFlowExpression.FromString(ToString());
			foreach (Antlr.Runtime.IToken token in copy.tokens.GetTokens())
			{
				// A variable token's text starts with '$';
				// Substring(1) drops that prefix, so "$Order" matches oldName "Order".
				if (token.Type == MicroFlowExpressionLexer.VARIABLE && token.Text.Substring(1) == oldName)
					token.Text = "$" + newName;
			}
			return copy;
		}

		/// <summary>
		/// For each referred variable name, yields a pointer whose getter returns the name and
		/// whose setter performs the rename as an undoable step, storing the renamed copy back
		/// through expressionPtr.
		/// </summary>
		public static IEnumerable<Pointer<string>> GetVariables(IUndoManagerProvider provider, Pointer<MicroFlowExpression> expressionPtr)
		{
			return expressionPtr.Get().MaybeEnumerable(expr => expr.GetReferredVariables().Select(oldName => PointerUtil.New(() => oldName, newName =>
			UndoManager.Do(provider, "rename variable '" + oldName + "' to '" + newName + "'", () => expressionPtr.Set(expressionPtr.Get().RenameVariable(oldName, newName))))));
		}

		/// <summary>
		/// Duplicates are kept in token order: "$a + $a" yields "a" twice.
		/// </summary>
		public List<string> GetReferredVariables()
		{
			List<string> referredVariables = new List<string>();
			foreach (Antlr.Runtime.IToken token in this.tokens.GetTokens())
			{
				if (token.Type == MicroFlowExpressionLexer.VARIABLE)
					referredVariables.Add(token.Text.Substring(1));
			}
			return referredVariables;
		}

		/// <summary>
		/// When nothing matches, the error message joins the expected types with " or ", writing
		/// Unknown as "Any object"; for example, expected Unknown then one other type gives "Any
		/// object or " followed by that type's text.
		/// </summary>
		internal ErrorCollection CheckForErrors(IHasContext context)
		{
			var errors = new ErrorCollection();
			if (IsValid)
			{
				if (this.expectedTypes.Count > 0)
				{
					var expectedString = "";
					bool firstExpectedType = true;
					bool foundExpectedType = false;
					foreach (var expectedType in this.expectedTypes)
					{
						// An Unknown expected type accepts any object-typed result; otherwise
						// Expr.CheckType decides. The first match ends the loop, so the joined
						// text matters only on a full miss.
						if ((expectedType.IsUnknown && expr.GetDataType(context).IsObject) || Expr.CheckType(context, expr, expectedType))
						{
							foundExpectedType = true;
							break;
						}
						if (!firstExpectedType)
							expectedString += " or ";
						firstExpectedType = false;
						expectedString += expectedType.IsUnknown ? "Any object" : expectedType.ToString(true);
					}
					if (!foundExpectedType)
						errors.AddError("The microflow expression is of type " + this.expr.GetDataType(context) + " but should be of type " + expectedString + ".", expr.Range);
				}
				// This runs even after a type mismatch, so type errors and the tree's own errors
				// are reported together.
				expr.CheckForErrors(context, errors, allowReferences);
			}
			else
				errors.AddError(errorText, errorRange);

			return errors;
		}

		/// <summary>
		/// Whitespace-only text returns null, not an instance. Parsing uses a default context; the
		/// real one comes later through PostProcess. A recognition error becomes an error instance
		/// at the exception's line and column, with the offending token's text length, or 0 when
		/// token or text is missing.
		/// </summary>
		[FromStorage]
		public static MicroFlowExpression FromString(string text)
		{
			MicroFlowExpression expression;
			if (text.Trim() == "")
				return null;

			MicroFlowExpressionLexer lexer = CreateLexer(text);
			Antlr.Runtime.CommonTokenStream tokens = new Utility.FilledTokenStream(lexer);
			MicroFlowExpressionParser parser = new MicroFlowExpressionParser(tokens);
			try
			{
				expression = parser.microFlowExpression(new MicroFlowExpressionContext());
			}
			catch (Antlr.Runtime.RecognitionException ex)
			{
				int tokenLength = ex.Token == null ? 0 : ex.Token.Text == null ? 0 : ex.Token.Text.Length;
				expression = new MicroFlowExpression(parser.GetErrorMessage(ex, parser.TokenNames), new TextRange(ex.Line, ex.CharPositionInLine, tokenLength));
			}
			expression.tokens = tokens;
			return expression;
		}

		internal static MicroFlowExpressionLexer CreateLexer(string text)
		{
			return new MicroFlowExpressionLexer(new Antlr.Runtime.ANTLRStringStream(text));
		}

		/// <summary>
		/// Builds a parser over a plain CommonTokenStream; FromString uses a FilledTokenStream
		/// instead.
		/// </summary>
		internal static MicroFlowExpressionParser CreateParser(MicroFlowExpressionLexer lexer)
		{
			return new MicroFlowExpressionParser(new Antlr.Runtime.CommonTokenStream(lexer));
		}
	}
}
