using System;
using System.Collections.Generic;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Interface for object that holds a collection of usages, let's you look up specific usages etc.
	/// </summary>
	public interface IUsages
	{
	    /// <summary>
	    /// Identifiers collected during usage gathering that need module roles.
	    /// </summary>
	    HashSet<IIdentifier> IdsThatNeedModuleRoles { get; }

		/// <summary>
		/// Find the usages of given identifier within given model object (given as IStorageObject) but possibly limited to a scope (smaller than whole project)
		/// </summary>
		/// <param name="obj">The model object to look for usages within</param>
		/// <param name="identifier">The identifier to find usages of</param>
		/// <param name="skipContainedReferences">If true, will not find usages in 'contains' pointers</param>
		IList<Usage> FindUsagesOf(IStorageObject obj, IIdentifier identifier, bool skipContainedReferences, bool onlyRelevantReferences);

		/// <summary>
		/// Creates a unique name not conflicting with existing names - by adding a number at the end of its name prefix.
		/// </summary>
		/// <param name="prefix">The string representing the namespace/scope within which we may occur only once</param>
		/// <param name="existingNames">A seed list of (other) names. Could be provided either by the caller, or found via this interface</param>
		/// <param name="createId">Function to create an identifier from a candidate name</param>
		string GetUniqueName(string prefix, IEnumerable<string> existingNames, Func<string, Identifier> createId = null);

		/// <summary>
		/// Will get all usages of filter in usage collection.
		/// </summary>
		ReadOnlyList<Usage> GetAllUsages();
	}
}
