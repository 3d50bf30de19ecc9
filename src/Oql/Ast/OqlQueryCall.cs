/*
 * SubQuery is the base for FROM sources that produce columns. OqlQueryCall is a source that calls
 * a named data set with argument expressions. The data set identifier is built from the module and
 * name tokens. Every lookup resolves it again in the given context, so an unknown data set gives
 * empty results and an error rather than an exception. Renaming the data set rewrites both tokens
 * in double-quoted form.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public abstract class SubQuery : FromElement
	{
		internal SubQuery()
		{
		}

		internal abstract List<DataType> GetColumnTypes(IHasContext context);

		internal abstract void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate);
	}

	public class OqlQueryCall : SubQuery
	{
		private readonly IToken moduleNameToken;
		private readonly IToken dataSetNameToken;
		private readonly DataSetIdentifier dataSetId;
		private readonly List<Expr> arguments;

		internal OqlQueryCall(IToken moduleNameToken, IToken dataSetNameToken)
		{
			this.moduleNameToken = moduleNameToken;
			this.dataSetNameToken = dataSetNameToken;
			// The identifier is parsed from the text module.name, with each part taken from its
			// token.
			this.dataSetId = NamedDocumentIdentifier<DataSetIdentifier, DataSet>.FromString(GetTokenText(moduleNameToken) + "." + GetTokenText(dataSetNameToken));
			dataSetId.Changed += () =>
                {
                    this.moduleNameToken.Text = string.Format("\"{0}\"", dataSetId.ParentId.Name);
                    this.dataSetNameToken.Text = string.Format("\"{0}\"", dataSetId.Name);
                };
			arguments = new List<Expr>();
		}

		internal DataSetIdentifier DataSetId
		{
			get { return dataSetId; }
		}

		internal List<Expr> Arguments
		{
			get { return arguments; }
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			base.PostProcess(context, scope);
			foreach (Expr expression in arguments)
			{
				expression.PostProcess(context, scope);
			}
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			identifiers.Add(dataSetId);
			foreach (Expr expression in arguments)
			{
				expression.CollectIdentifiers(identifiers);
			}
		}

		/// <summary>
		/// A missing data set is reported, but the arguments are still checked.
		/// </summary>
		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
            if (Zenranix.Modeler.Common.IdentifierUtil.Resolve(dataSetId, context) == null)
			{
				errors.AddError(string.Format("Unknown {0}.", Description.TypeAndName(dataSetId, true, true)), Range);
			}
			foreach (Expr expression in arguments)
			{
				expression.CheckForErrors(context, errors);
			}
		}

		/// <summary>
		/// Returns an empty list when the data set cannot be resolved.
		/// </summary>
		internal override List<DataType> GetColumnTypes(IHasContext context)
		{
			List<DataType> types = new List<DataType>();
            DataSet dataSet = Zenranix.Modeler.Common.IdentifierUtil.Resolve(dataSetId, context);
			if (dataSet != null)
			{
				types.AddRange(dataSet.Source.GetColumnTypes());
			}
			return types;
		}

		/// <summary>
		/// For an OQL-backed data set, the columns come from its stored query, but only when that
		/// query is present and IsValid; otherwise the list is empty. Any other source is cast to
		/// JavaDataSetSource, and each of its declared columns becomes a SubQueryColumn with the
		/// same name and type.
		/// </summary>
		internal override List<OqlColumn> GetColumns(IHasContext context)
		{
			List<OqlColumn> columns = new List<OqlColumn>();
            DataSet dataSet = Zenranix.Modeler.Common.IdentifierUtil.Resolve(dataSetId, context);
			if (dataSet != null)
			{
                if (dataSet.Source is OqlDataSetSource) {
                    OqlQuery query = ((OqlDataSetSource)dataSet.Source).Query;
					if (query != null && query.IsValid)
					{
						columns = query.Query.GetColumns(context);
					}
				}
				else
				{
                    foreach (DataSetColumn column in ((JavaDataSetSource)dataSet.Source).Columns) {
						columns.Add(new SubQueryColumn(column.Name, column.Type));
					}
				}
			}
			return columns;
		}


		/// <summary>
		/// Only the argument expressions are searched; the called data set's own columns are not
		/// added.
		/// </summary>
		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			foreach (Expr expression in arguments)
			{
				expression.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
