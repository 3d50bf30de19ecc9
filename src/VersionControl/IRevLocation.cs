using System;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl
{
	/// <summary>
	/// A development line in a repository: where a working copy comes from or goes to.
	/// </summary>
	public interface IRevLocation
	{
		IRevRepository Repository { get; }
		IRevLine Line { get; }
		Uri Url { get; }
		string Caption { get; }
		string GetSuggestedProjectName();
		IRevLocation WithBranch(IRevLine branch);
		Result<bool> GetRemoteDirectoryEmpty();
		bool CheckRemoteDirectoryEmpty();
	}
}
