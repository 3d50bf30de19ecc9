/*
 * Declares the GUI layer of the modeler. IDialogs shows info, asks questions and warnings, and
 * runs work that can report progress. IModelerGui extends IModelerCore with connectors, cloud
 * services, the runner, settings, the main form, and events for opening and closing a project.
 */
using System;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Core.Gui
{
	public interface IDialogs
	{
		void Info(string text);
		void Info(string text, string details);
		/// <summary>
		/// Generic over TEnum, so the caller's own button enum serves both as the default button
		/// and as the returned answer.
		/// </summary>
		TEnum AskQuestion<TEnum>(string question, TEnum defaultButton);
		TEnum AskInfo<TEnum>(string question, TEnum defaultButton);
		bool AskWarning(string question);
		TEnum AskWarning<TEnum>(string question, TEnum defaultButton);
		bool ProgressDo(bool reportsProgress, bool supportsCancellation, Action<IProgressInfo> action);
	}

	public interface IModelerGui : IModelerCore
	{
		IMxIDConnector MxIDConnector { get; }
		IDialogs Dialogs { get; }
		bool IncludeExperimentalFeatures { get; }
		IMainForm MainForm { get; }
		ICloudService CloudService  { get; }
		Zenranix.Modeler.Deployment.Cloud.ICloudDeployer CloudDeployer { get; }
		Runner Runner { get; }
		ModelerSettings Settings { get; }

		bool CheckAllDocumentsSaved();

		void OpenCloudPortal();
        
		event Action<IProject> ProjectOpened;
		event Action<IProject, bool> ProjectClosed;
		void UpdateForActiveTab(bool updatePropertyGrid);
	}
}
