/*
 * Implements IWindowsShellContainer by forwarding each member to the ModelerGui passed in, its
 * settings or main form, a new ProjectOpener, or static helpers for project creation and versions.
 * It holds no state of its own besides that ModelerGui reference.
 */
using System.Collections.Generic;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Main
{
		class WindowsShellContainer : IWindowsShellContainer
		{
				private readonly ModelerGui modelerGui;

				public WindowsShellContainer(ModelerGui modelerGui)
				{
						this.modelerGui = modelerGui;
				}

				public IMxIDConnector MxID
				{
						get { return modelerGui.MxIDConnector; }
				}

				public ISprintrConnector SprintrConnector
				{
						get { return modelerGui.SprintrConnector; }
				}

				public IAppStoreContainer AppStoreContainer
				{
						// The app store container comes from the plugin singleton, not from
						// ModelerGui.
						get { return PluginBase<AppStoreContainer>.Instance; }
				}

				public string AppStoreServiceName
				{
						get { return modelerGui.AppStoreServiceName; }
				}

				public string LastSelectedAppId
				{
					// Reads and writes go straight to the settings object, so a change is seen at
					// once by anything else reading those settings.
					get { return modelerGui.Settings.LastSelectedAppId; }
					set { modelerGui.Settings.LastSelectedAppId = value; }
				}

				public void NewProject()
				{
						ProjectCreator.NewProject(null, false);
				}

				public void OpenProject()
				{
						// The cast picks the ISprintrProject overload for the null argument.
						new ProjectOpener().OpenProject((ISprintrProject) null);
				}

				public IEnumerable<string> GetRecentProjects()
				{
						return modelerGui.Settings.GetRecentProjects();
				}

				public void OpenRecentProject(string projectFilePath)
				{
						// A fresh ProjectOpener is created for each open request.
						new ProjectOpener().OpenRecentProject(projectFilePath);
				}

				public void OpenProject(ISprintrProject sprintrProject)
				{
						new ProjectOpener().OpenProject(sprintrProject);
				}

				public void SetStatusText(string text)
				{
						modelerGui.MainForm.SetStatusText(text);
				}

				public IRevLocation GetRevLocation(string projectFilePath)
				{
						// The revision location is derived from the project file path alone.
						return RevLocation.FromProjectFilePath(projectFilePath);
				}

				public void ShowAppStore(PrivacyType privacyType)
				{
						// Opens the app store with no subcategory, only a privacy filter.
						modelerGui.MainForm.ShowAppStore(null, privacyType);
				}

				public void ShowAppStore(MxSubcategory subCategory = null, PrivacyType privacyType = PrivacyType.Unspecified)
				{
						modelerGui.MainForm.ShowAppStore(subCategory, privacyType);
				}

				public void ShowAppStoreApp(string appId)
				{
						modelerGui.MainForm.ShowAppStoreApp(appId);
				}

				public void DownloadExampleApp(string appId)
				{
						ProjectCreator.CreateExampleProject(appId);
				}

				public string GetModelerVersion()
				{
						return ModelerVersion.GetVersionText();
				}

				public Result CheckProjectVersion(string version)
				{
						return ModelerVersion.CheckProjectVersion(version);
				}

				public string GetAppStoreServiceName()
				{
						// Returns the same value as the AppStoreServiceName property.
						return modelerGui.AppStoreServiceName;
				}

				public bool ShowGetStarted
				{
						get { return modelerGui.Settings.ShowGettingStartedTab; }
						set { modelerGui.Settings.ShowGettingStartedTab = value; }
				}
		}
}
