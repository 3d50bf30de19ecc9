/*
 * Retrieves the cloud app linked to a project on a background executor and stores it for later
 * reads through App.
 */
using System;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.Runners
{
	/// <summary>
	/// Constructs the app for a given project and mxid.
	/// </summary>
	class ProjectCloudInfo
	{
		private readonly IMxIDConnector mxIDConnector;
		private readonly ICloudService cloudService;
		private readonly IBackgroundExecutor backgroundExecutor;
		private readonly IProject project;
		private IApp app;

		public ProjectCloudInfo(IMxIDConnector mxIDConnector, ICloudService cloudService, IBackgroundExecutor backgroundExecutor, IProject project)
		{
			this.mxIDConnector = mxIDConnector;
			this.cloudService = cloudService;
			this.backgroundExecutor = backgroundExecutor;
			this.project = project;
		}

		/// <summary>
		/// Stays null until a retrieval completes. Completion can also store null when the user is
		/// not signed in or the project is not versioned.
		/// </summary>
		public IApp App { get { return app; } }

		/// <summary>
		/// The callback runs only on success. A failure goes to OnRetrieveAppFailed, which does
		/// nothing, so the callback is never invoked and App keeps its previous value.
		/// </summary>
		public void BeginRetrieveApp(Action callback)
		{
			backgroundExecutor.Execute(
				RetrieveApp,
				(theApp) => OnRetrieveAppCompleted(theApp, callback),
				OnRetrieveAppFailed);
		}

		private IApp RetrieveApp()
		{
			if (mxIDConnector.IsUserSignedIn == false)
				return null;
			if (project.IsVersioned == false)
				return null;
			// The app is looked up by the project ID taken from the project's versioning location.
			var sprintrProject = RevLocationUtil.GetSprintrProject(project.RevLocation);
			return cloudService.GetApp(sprintrProject.ProjectID);
		}

		private void OnRetrieveAppCompleted(IApp theApp, Action callback)
		{
			app = theApp;
			callback();
		}

		private void OnRetrieveAppFailed(Exception exception)
		{
			// ignore
		}
	}
}
