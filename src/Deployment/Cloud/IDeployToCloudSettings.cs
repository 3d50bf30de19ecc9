/*
 * Internal cloud-deploy settings: a branch, a revision, a new Version and a description. A
 * provider obtains them for a project and app, possibly returning none through Option. The
 * provider can run interactively or not, and takes a predicate that checks RevLogItem entries.
 */
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using System;

namespace Zenranix.Modeler.Deployment.Cloud
{
	internal interface IDeployToCloudSettings
	{
		IRevLine Branch { get; }
		long Revision { get; }
		Version NewVersion { get; }
		string Description { get; }
	}

	internal interface IDeployToCloudSettingsProvider
	{
		Option<IDeployToCloudSettings> GetSettings(IProject project, IApp app, bool interactive, Func<RevLogItem, bool> checkRevision);
	}
}
