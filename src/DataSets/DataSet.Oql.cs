using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
	/// <summary>
	/// Defines a data set that is created using an OQL query.
	/// </summary>
	[ModelClass("DataSets", "OqlDataSetSource")]
	public class OqlDataSetSource : DataSetSource, IPostprocess
	{
		/// <summary>
		/// Null until a query is assigned; every member below checks for null before touching it,
		/// so an empty data set source is valid.
		/// </summary>
		private readonly UndoAware<OqlQuery> query;
		private readonly UndoAware<bool> ignoreErrorsInQuery;

		/// <summary>
		/// Initializes a new instance of the <see cref="OqlDataSetSource"/> class.
		/// </summary>
		public OqlDataSetSource(DataSet container) : base(container)
		{
			query = new UndoAware<OqlQuery>(this, null);
			ignoreErrorsInQuery = new UndoAware<bool>(this, false);
		}

		[ModelProperty("Query", RetentionType.Runtime)]
		public OqlQuery Query
		{
			get { return query.Value; }
			set { UndoManager.PropDo(this, "query", () => query.Value = value); }
		}

		/// <summary>
		/// Kept only at design time; when set, Check skips the query's own errors but still reports
		/// non-persistable entities.
		/// </summary>
		[ModelProperty("IEIQ", RetentionType.DesignTime)]
		internal bool IgnoreErrorsInQuery
		{
			get { return ignoreErrorsInQuery.Value; }
			set { UndoManager.PropDo(this, "ignore errors in query", () => ignoreErrorsInQuery.Value = value); }
		}

		public OqlQueryContext GetOqlQueryContext()
		{
			return new OqlQueryContext(this, Container.Parameters);
		}

		/// <summary>
		/// Binds the query to this source and the container's parameters; does nothing when no
		/// query is set.
		/// </summary>
		public void Postprocess()
		{
			if (Query != null)
			{
				Query.PostProcess(GetOqlQueryContext());
			}
		}

		/// <summary>
		/// With no query this gives an empty list, never null.
		/// </summary>
		public override List<string> GetColumnNames()
		{
			return Query == null
				? new List<string>()
				: Query.GetColumnNames();
		}

		public override void CollectUsages(Usages usages)
		{
			if (Query != null)
			{
				Query.CollectUsages(this, usages);
			}
		}

		public override void Check(Problems problems)
		{
			// Runs even when query errors are ignored, so a non-persistable entity is always
			// reported.
			CheckNonPersistableEntities(problems);

			if (Query != null && !IgnoreErrorsInQuery)
			{
				Query.Check(problems, this);
			}
		}

		public override IEnumerable<DataType> GetColumnTypes()
		{
			// An invalid query gives no column types instead of failing, so callers must cope with
			// an empty sequence.
			return Query != null && Query.IsValid ? Query.Query.GetColumnTypes(this) : Enumerable.Empty<DataType>();
		}

		private void CheckNonPersistableEntities(Problems problems)
		{
			var usages = new Usages();

			// Collect all usages in the data set query.
			CollectUsages(usages);

			// Gather all identifiers that this data set query is using.
			var entityIds = from usage in usages.GetAllUsages()
			                from identifier in usage.Identifiers
			                select identifier;

			// Gather all non-persistable entities that the data set query is using.
			var nonPersistableEntities = from id in entityIds.OfType<EntityIdentifier>().Distinct()
			                             let entity = IdentifierUtil.Resolve<IEntity>(id, this)
			                             where !entity.Persistable
			                             select entity;

			// If there is at least one non-persistable entity used in the data set query, report it as an error.
			var firstNonPersistableEntity = nonPersistableEntities.ToList().FirstOrDefault();
			// Only the first non-persistable entity is reported, so fixing it may reveal another
			// on the next check.
			if (firstNonPersistableEntity != null)
			{
				problems.AddError("The {0} cannot be used in a data set, because it is not persistable.",
				                  Description.TypeAndName(firstNonPersistableEntity, false, true)).At(this);
			}
		}
	}
}
