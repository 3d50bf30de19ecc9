/*
 * Base for find queries, with defaults for the optional parts of IFindQuery. The search text is
 * the query's Name, there are no extra controls, and validation always succeeds.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	public abstract class FindQueryBase : IFindQuery
	{
		public abstract string Name { get; }
		public abstract string Info { get; }
		public abstract FindResultSet PerformQuery(Core.IProject project);

		public virtual string SearchText
		{
			get { return Name; }
		}
		
		public virtual void CollectControls(FormSpec form) 
		{
		}
		
		public virtual Utility.Result ValidateSearch()
		{
			return Utility.Result.Success();
		}
	}
}
