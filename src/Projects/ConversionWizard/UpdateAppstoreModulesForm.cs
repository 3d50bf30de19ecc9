/*
 * Wizard step that lists the project's user modules marked as coming from the App Store, fetches
 * their available versions, and downloads the chosen ones when Next is pressed. The module records
 * are built lazily once and shared by the grid, the version lookup and the update. Versions are
 * fetched under a progress process on the first CollectControls only; each record then preselects
 * the version with the highest framework version and is ticked for update when that differs from
 * the installed version and the App Store plugin reports it importable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects.ProjectExplorers;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	public class UpdateAppstoreModulesForm : ConversionWizardNextForm
	{
		private readonly AppStoreDataManager dataManager;
		private List<ModuleRecord> appStoreModuleRecords;
		private bool gotVersions;

		public UpdateAppstoreModulesForm(ConversionWizard wizard)
			: base (wizard)
		{
			// Credentials are read once, here, when the form is constructed.
			var token = new WindowsShell.AppStoreService.authentication()
			            	{
			            		username = WindowsModeler.Container.MxID.UserName,
			            		password = WindowsModeler.Container.MxID.Password,
			            	};
			dataManager = new AppStoreDataManager(token, WindowsModeler.Container.GetAppStoreServiceName(), 5);
		}
		
		public override string Title
		{ 
			get { return "Update App Store Modules";} 
		}
		
		public override ConversionState ConversionState
		{
			get { return ConversionState.UpdateAppstoreModules; }
		}
		
		public override bool SignInRequired
		{
			get { return true; }
		}

		public override void CollectControls(IGroup grp, WizardFormSpec controller)
		{
			GetVersions();
			
			if( AppStoreModuleRecords.Any() )
			{
				var text = 
					"It is recommended that you update all App Store modules so they are compatible with Zenranix 5. Please select modules and press 'Next'." 
					+ Environment.NewLine + Environment.NewLine;
				
				grp.AddLabel(text, 0, FontStyle.Regular);
				grp.AddGrid<ModuleRecord>("Modules", () => AppStoreModuleRecords, InitGrid);
			}
			else
			{
				grp.AddLabel("You do not have any App Store modules to update. Please press 'Next'.", 0, FontStyle.Regular);
			}
		}

		List<ModuleRecord> AppStoreModuleRecords
		{
			get
			{
				// Built on first use; the cast requires every user module to implement
				// IFromAppstore.
				if( appStoreModuleRecords == null )
				{
					appStoreModuleRecords = Wizard.Project.GetModules(ModuleCategory.User).
						Where(m => ((IFromAppstore)m).FromAppStore).
						Select(m => new ModuleRecord(m)).ToList();
				}
				return appStoreModuleRecords;
			}
		}

		void GetVersions()
		{
			if( gotVersions )
			{
				return;
			}

			var process = ProcessFactory.CreateProcess(
				"Retrieve version information from App Store...", true);
			
			process.AddStep("Retrieve version information", true, RetrieveVersions);
			
			ProgressUtil.Run(process);
			// Set after the run so rebuilding the page does not query the App Store again.
			gotVersions = true;
		}

		private void RetrieveVersions(IProgressInfo info)
		{
			var progress = 0;
			var total = AppStoreModuleRecords.Count;

			foreach( var record in AppStoreModuleRecords )
			{
				record.AllVersions = dataManager.GetAllVersions(((IFromAppstore)record.Module).AppStoreGuid).
					OrderByDescending(v => v.FrameworkVersion).ToList();
				record.SelectedVersion = record.AllVersions.FirstOrDefault();
				record.AppName = record.SelectedVersion.Apply(v => v.Name, "");

				// Preselected only when a version exists, its id differs from the installed
				// version id, and it can be imported.
				if( record.SelectedVersion != null &&
				    ((IFromAppstore)record.Module).AppStoreVersionGuid != record.SelectedVersion.VersionId &&
					CanImport(record) )
				{
					record.Update = true;
				}

				// progress++ reports the count before this record, so for 3 records the reports
				// are 0, 1 and 2 of 3.
				info.ReportProgress(progress++, total);
			}
		}

		private void InitGrid(GridConfig<ModuleRecord> config)
		{
			config.AddTextColumn("Name", 100, r => r.Module.Name);
			config.AddTextColumn("App store module", 200, r => r.AppName);
			config.AddTextColumn("Version in project", 100, r => r.CurrentVersion);
			config.AddTextColumn("Latest version in app store", 100, r => r.SelectedVersion.Apply(v => v.Version, ""));
			config.AddTextColumn("Modeler Version in app store", 100, r => r.SelectedVersion.Apply(v => v.FrameworkVersion, ""));
			// The Update checkbox is editable only for records CanImport accepts.
			config.AddCheckBoxColumn("Update", 50, o => o.Update).Set((r, v) => r.Update = v).Editable(CanImport);
		}
		
		/// <summary>
		/// False when no version is selected or the App Store has no app for the module's guid;
		/// otherwise the plugin's import check decides.
		/// </summary>
		bool CanImport(ModuleRecord record)
		{
			var handlerInfo = GetHandlerInfo(record);
			if( handlerInfo != null )
			{
				var result = PluginBase<AppStoreIntegration.AppStoreContainer>.Instance.CanImportApp(handlerInfo);
				return result.Successful;
			}
			return false;
		}

		private HandlerInfo GetHandlerInfo(ModuleRecord record)
		{
			if( record.SelectedVersion == null )
			{
				return null;
			}

			var app = dataManager.GetApp(((IFromAppstore)record.Module).AppStoreGuid);
			if( app == null )
			{
				return null;
			}

			// VersionId and DownloadId both take the selected version id, confirmation is skipped,
			// and the existing module's name is passed as the module to replace.
			var handlerInfo = new HandlerInfo()
			                  	{
			                  		Name = app.Name,
			                  		AppId = app.AppId,
			                  		VersionId = record.SelectedVersion.VersionId,
			                  		DownloadId = record.SelectedVersion.VersionId,
			                  		Version = record.SelectedVersion.Version,
			                  		Type = app.Type,
			                  		FrameworkVersion = record.SelectedVersion.FrameworkVersion,
			                  		FilePath = "",
			                  		SkipConfirm = true,
			                  		ModuleToReplaceName = record.Module.Name
			                  	};
			return handlerInfo;
		}

		void Update()
		{
			foreach( var record in AppStoreModuleRecords )
			{
				if( !record.Update )
				{
					continue;
				}

				// A new account manager is created for each ticked record; records whose handler
				// info cannot be built are skipped without a message.
				var downloader = new AppStoreAccountManager(WindowsModeler.Container.AppStoreContainer, dataManager);

				var handlerInfo = GetHandlerInfo(record);
				if( handlerInfo != null )
				{
					downloader.Download(handlerInfo);
				}
			}
		}
		
		public override bool IsNextButtonEnabled()
		{
			return true;
		}

		protected override bool NextButtonPressed()
		{
			// Downloads run before the wizard advances, and Next always succeeds afterwards.
			Update();
			return true;
		}

		class ModuleRecord
		{
			public ModuleRecord(IModule module)
			{
				Module = module;
			}
			
			public IModule Module { get; set; }

			public string CurrentVersion
			{
				get
				{ 
					// Shows "(unknown)" when the module's recorded App Store version is null or
					// empty.
					if ( !string.IsNullOrEmpty(((IFromAppstore)Module).AppStoreVersion) )
					{
						return ((IFromAppstore)Module).AppStoreVersion; 
					}
					else 
				 	{
				 		return "(unknown)";
				 	}
				}
			}

			public bool Update { get; set; }

			public string AppName { get; set; }

			public List<MxVersion> AllVersions { get; set; }

			public MxVersion SelectedVersion { get; set; }
		}
	}
}
