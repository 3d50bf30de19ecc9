using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.SprintrConnector
{
	/// <summary>
	/// A project on the planning service, with the Team Server repository that belongs to it.
	/// </summary>
	public interface ISprintrProject
	{
		string ProjectID { get; }
		string Name { get; }
		string Summary { get; }
		bool SvnEnabled { get; }
		string SvnLocation { get; }
		string Base64Image { get; }
		bool ExternalTeamServer { get; }
		Result<List<IRevLine>> RetrieveLines();
		IRevLocation GetRevLocation(IRevLine line);
	}
}
