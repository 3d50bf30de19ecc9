/*
 * Wraps the result of parsing one OQL text. The result is either a valid union query or an error
 * message with its text range, and in both cases it keeps the token stream that FromString filled.
 * Callers run PostProcess with a query context before CheckForErrors, because the error and type
 * information that is checked is computed during PostProcess. Equality, hashing, ToString and
 * parameter inference work on the token text rather than on the syntax tree, so they also work for
 * queries that failed to parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql
{
	/// <summary>
	/// This class represents an ObjectQuery Language query.
	/// </summary>
	public class OqlQuery
	{
		/// <summary>
		/// Assigned by FromString after construction, on both the success and the failure path.
		/// ToString, Equals, GetHashCode and InferParameters read it.
		/// </summary>
		private CommonTokenStream tokens;
		private readonly UnionQuery query;
		private readonly string errorText;
		private readonly TextRange errorRange;

	    internal OqlQuery(UnionQuery query)
	    {
		    this.query = query;
			this.errorText = null;
		    this.errorRange = null;
	    }

	    internal OqlQuery(String errorText, TextRange errorRange)
	    {
		    this.query = null;
			this.errorText = errorText;
		    this.errorRange = errorRange;
	    }

	    internal UnionQuery Query
	    {
		    get { return query; }
	    }

	    public bool IsValid
	    {
		    get { return query != null; }
	    }

	    public override bool Equals(Object obj)
	    {
		    OqlQuery other = obj as OqlQuery;
		    // Equality compares the text rebuilt from the tokens, which keeps it consistent with
		    // GetHashCode.
		    return other != null && ToString().Equals(other.ToString());
	    }

	    public override int GetHashCode()
	    {
		    return ToString().GetHashCode();
	    }

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (IToken token in tokens.GetTokens())
			{
				sb.Append(token.Text);
			}
			return sb.ToString();
		}

	    internal void PostProcess(OqlQueryContext context)
	    {
		    if (IsValid)
		    {
			    // The top-level query starts from an empty root scope.
			    query.PostProcess(context, new OqlScope());
		    }
	    }

	    internal void CollectUsages(IDocumentObject origin, Usages usages)
	    {
		    if (IsValid)
		    {
			    List<Identifier> identifiers = new List<Identifier>();
			    query.CollectIdentifiers(identifiers);
				foreach (Identifier identifier in identifiers)
				{
					usages.AddUsage(origin, identifier, "");
				}
		    }
	    }

	    internal void Check(Problems problems, IDocumentObject origin)
	    {
		    ErrorCollection errors = CheckForErrors(origin);
			// Errors take precedence over warnings, and at most one problem is added per query
			// however many errors there are.
			if (errors.HasErrors)
			{
				problems.AddError("Error(s) in OQL query.").At(origin);
			}
		    else if (errors.HasWarnings)
		    {
			    problems.AddWarning("Warning(s) in OQL query.").At(origin);
		    }
	    }

		internal ErrorCollection CheckForErrors(IHasContext context)
		{
			ErrorCollection errors = new ErrorCollection(); 
			if (IsValid)
			{
				query.CheckForErrors(context, errors);
				// GetColumns drops unnamed columns, so each column of the first select must have a
				// name. The loop stops after the first offender, so this error is added at most
				// once.
				foreach (SelectColumn selectColumn in query.SelectQueries[0].Select.Columns)
				{
					if (selectColumn.GetColumnName() == null)
					{
						errors.AddError("All columns of the first select query must be a simple name or have an alias.", TextRange.Empty);
						break;
					}
				}
			}
			else
			{
				errors.AddError(errorText, errorRange);
			}
			return errors;
		}

	    internal List<String> GetColumnNames()
	    {
		    if (!IsValid)
		    {
			    return new List<string>();
		    }
		    return query.SelectQueries[0].GetColumnNames();
	    }

	    internal Dictionary<string, DataType> InferParameters()
	    {
		    Dictionary<string, DataType> parameters = new Dictionary<string, DataType>();
		    // Scans raw tokens instead of the tree, so parameters are found even in a query that
		    // failed to parse. Repeated variables collapse into one key, each with an unknown
		    // type.
		    foreach (IToken token in tokens.GetTokens())
		    {
			    if (token.Type == OqlLexer.VARIABLE)
			    {
				    parameters[token.Text.Substring(1)] = DataType.Unknown;
			    }
		    }
		    return parameters;
	    }

		[FromStorage]
		public static OqlQuery FromString(String text)
		{
			// Empty or whitespace-only text gives null rather than an OqlQuery.
			if(text.Trim() == "")
			{
				return null;
			}
			
			OqlQuery query = null;
			
			OqlLexer lexer = CreateLexer(text);
			CommonTokenStream tokens = new Utility.FilledTokenStream(lexer);
			OqlParser parser = new OqlParser(tokens);
			try
			{
			    // The parse uses a context with no outer context and no parameters.
			    query = parser.oqlQuery(new OqlQueryContext(null));
			}
			catch (RecognitionException e)
			{
			    // The error range has length 0 when the exception carries no token or the token
			    // has no text.
			    var length = (e.Token == null ? 0 : e.Token.Text == null ? 0 : e.Token.Text.Length);
			    query = new OqlQuery(parser.GetErrorMessage(e, parser.TokenNames), new TextRange(e.Line, e.CharPositionInLine, length));
		    }
		    query.tokens = tokens;
			return query;
	    }

		internal static OqlLexer CreateLexer(String text)
		{
			return new OqlLexer(new CaseInsensitiveStringStream(text));
		}

		internal static OqlParser CreateParser(OqlLexer lexer)
		{
			return new OqlParser(new CommonTokenStream(lexer));
		}
	}
}
