/*
 * Runs the conversion wizard step where the user confirms which project modules came from the App
 * Store. On activation it loads the full App Store catalogue behind a progress dialog, keeps only
 * module-type entries sorted by name, and pairs each user module with a suggested entry. The
 * pairing uses a stored GUID, an internal name dictionary, or a word-overlap score, in that order.
 * The user edits the pairing and the confirmation flag in a grid. Pressing Next writes changed
 * flags and GUIDs back to the modules and saves each changed one. Activated must run before
 * CollectControls, because the grid reads the records built there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    public class SetAppstoreModulesForm : ConversionWizardNextForm
    {
        private readonly WindowsShell.AppStoreDataManager dataManager;
        private List<ModuleRecord> moduleRecords;
        private List<WindowsShell.MxAppOverview> appstoreModules;

        public SetAppstoreModulesForm(ConversionWizard wizard)
            : base(wizard)
        {
            // The App Store client signs in with the modeler container's current MxID credentials,
            // which is why this step reports that sign-in is required.
            var authentication = new WindowsShell.AppStoreService.authentication
            {
                username = WindowsShell.WindowsModeler.Container.MxID.UserName,
                password = WindowsShell.WindowsModeler.Container.MxID.Password
            };
            dataManager = new WindowsShell.AppStoreDataManager(authentication, WindowsShell.WindowsModeler.Container.GetAppStoreServiceName(), 5);
        }

        public override string Title { get { return "Confirm App Store Modules"; } }

        public override ConversionState ConversionState { get { return ConversionState.SetAppstoreModules; } }

        public override bool SignInRequired { get { return true; } }

        public override void Activated()
        {
            // The catalogue is loaded before matching because ModuleMatcher only proposes entries
            // from this list.
            appstoreModules = GetAppstoreModules();
            moduleRecords = new ModuleMatcher(Wizard.Project, appstoreModules).DetermineModuleRecords();
        }

        public override void CollectControls(IGroup grp, WindowsShell.WizardFormSpec controller)
        {
            // An empty list occurs when every user module is in the exclusion list or the project
            // has no user modules; then only a message is shown and the grid is skipped.
            if (!moduleRecords.Any())
            {
                grp.AddLabel("You do not have any modules from the App Store. Press 'Next' to continue.");
                return;
            }

            var text = "The modeler wants to keep track of app store modules in your project to make it easier for you to make updates. Based on the names of the module, the wizard made an estimation of which modules may have come from the App Store. Please confim these modules by ticking the checkbox. If the modeler has missed an App Store module, you can select an App Store module yourself." + Environment.NewLine + Environment.NewLine;
            grp.AddLabel(text);
            // The grid is given a lambda rather than the list itself, so it reads the current
            // moduleRecords each time it asks.
            grp.AddGrid("Modules", () => moduleRecords, InitGrid);
        }

        private void InitGrid(GridConfig<ModuleRecord> config)
        {
            config.AddTextColumn("Name", 100, o => o.Module.Name);
            // The drop-down's options come from SelectableAppStoreModules, and choosing one
            // replaces the record's App directly.
            config.AddDropDownColumn("App Store Module", 100,  SelectableAppStoreModules, o => o.App).Set((o, v) => o.App = v);
            config.AddCheckBoxColumn("Confirm", 30, o => o.FromAppStore).Set((r, v) => r.FromAppStore = v);
        }

        /// <summary>
        /// Builds the drop-down options anew on each read. The first option is an empty caption
        /// mapped to null, so the user can clear a suggested match.
        /// </summary>
        private KeyValueList<WindowsShell.MxAppOverview> SelectableAppStoreModules
        {
            get
            {
                var result = new KeyValueList<WindowsShell.MxAppOverview>();
                result.Add(new KeyValuePair<string, WindowsShell.MxAppOverview>("",null));
                foreach (var app in appstoreModules)
                {
                    result.Add(new KeyValuePair<string, WindowsShell.MxAppOverview>(app.Name, app));
                }
                return result;
            }
        }

        /// <summary>
        /// Pages through every catalogue page of the new-apps data source with privacy set to All,
        /// reporting progress per page. The closure reassigns the local list, so the filter at the
        /// end reads whatever the step collected. Only entries of type Module are returned, ordered
        /// by name. That order decides ties in MatchNames.
        /// </summary>
        private List<WindowsShell.MxAppOverview> GetAppstoreModules()
        {
            var appstoreModules = new List<WindowsShell.MxAppOverview>();
            var process = ProcessFactory.CreateProcess("Retrieve Modules from App Store...", true);
            process.AddStep("Retrieve modules", true, info=>
            {
                appstoreModules = new List<WindowsShell.MxAppOverview>();
                info.ReportMessage("Retrieve Modules from App Store...");
                var newDataSource = dataManager.GetNewAppsDataSource(WindowsShell.PrivacyType.All); 
                var pages = newDataSource.GetNumberOfPages();
                for (var i = 0; i < pages; i++) // we go completely through the list
                {
                    var apps = newDataSource.GetObjects(i).ToList();
                    appstoreModules.AddRange(apps); 
                    info.ReportProgress(i, pages);
                }
            });
            ProgressUtil.Run(process);
            
            return appstoreModules.Where(r => r.Type == WindowsShell.AppType.Module).OrderBy(r=>r.Name).ToList();
        }

        /// <summary>
        /// Next stays enabled before Activated has built the records. Afterwards it is disabled
        /// while any ticked record has no App Store entry chosen, because there would be no GUID to
        /// store.
        /// </summary>
        public override bool IsNextButtonEnabled()
        {
            if (moduleRecords == null)
                return true;
            return !moduleRecords.Any(r=>r.FromAppStore && r.App == null);
        }

    protected override bool NextButtonPressed()
    {
      UpdateModules();
      return true;
    }

    /// <summary>
    /// Compares each grid record with its module and saves only modules whose flag or GUID differs.
    /// Unticking a record clears FromAppStore but leaves the stored GUID as it is. The project
    /// structure-changed event is raised once after the loop, even when nothing was saved.
    /// </summary>
    private void UpdateModules()
        {
            foreach (var record in moduleRecords)
            {
                var changed = false;

                if (record.Module.FromAppStore != record.FromAppStore)
                {
                    record.Module.FromAppStore = record.FromAppStore;
                    changed = true;
                }

                // The GUID is written only for ticked records with a chosen entry, and only when
                // it differs from the stored one.
                if (record.FromAppStore && record.App != null && record.Module.AppStoreGuid != record.App.AppId)
                {
                    record.Module.AppStoreGuid = record.App.AppId;
                    changed = true;
                }

                if (changed)
                {
                    Operations.StorageUI.Save(record.Module);
                }
            }
            Wizard.Project.RaiseStructureChanged();
        }

        /// <summary>
        /// A mutable grid row. FromAppStore and App hold the user's pending choices, and Module is
        /// written only in UpdateModules.
        /// </summary>
        private class ModuleRecord
        {
            public ModuleRecord(IModule module)
            {
                Module = module;
            }

            public IModule Module { get; private set; }
            public bool FromAppStore { get; set; }
            public WindowsShell.MxAppOverview App { get; set; }
        }

        private class ModuleMatcher
        {
            private readonly IProject project;
            private readonly List<WindowsShell.MxAppOverview> appStoreModules;
            private readonly ModuleNameDictionary moduleNameDictionary;

            /// <summary>
            /// The comparison is an exact, case-sensitive match against these four names. Any
            /// module with one of these names never appears in the grid.
            /// </summary>
            private static readonly List<string> excludeModuleNames  = new List<string>{"System", "Administration", "MyFirstModule", "Layouts"};

            public ModuleMatcher(IProject project, List<WindowsShell.MxAppOverview> appStoreModules)
            {
                this.project = project;
                this.appStoreModules = appStoreModules;
                moduleNameDictionary = new ModuleNameDictionary();
            }

            public List<ModuleRecord> DetermineModuleRecords()
            {
                var modules = project.UserModules.Where(m => !excludeModuleNames.Contains(m.Name));
                
                var result = modules.Select(m => new ModuleRecord(m)).ToList();

                CoupleModules(result);

                // OrderBy on a bool puts false first, so modules with a proposed entry come before
                // unmatched ones. The sort is stable, so project order is kept within each group.
                return result.OrderBy(r => r.App == null).ToList();
            }

            private void CoupleModules(IEnumerable<ModuleRecord> records)
            {
                foreach (var r in records)
                {
                    // Modules already marked as App Store modules are looked up by their stored
                    // GUID and come pre-ticked. If the GUID is not in the catalogue, App stays
                    // null and Next is disabled until the user picks an entry. Other modules get
                    // only a suggestion, and FromAppStore stays false until the user ticks it.
                    if (r.Module.FromAppStore)
                    {
                        r.App = appStoreModules.FirstOrDefault(a => a.AppId == r.Module.AppStoreGuid);
                        r.FromAppStore = true;
                    }
                    else
                    {
                        r.App = MatchInternalDictionary(r);

                        if (r.App == null)
                        {
                            r.App = MatchNames(r);
                        }
                        
                    }
                }
            }

            private WindowsShell.MxAppOverview MatchInternalDictionary(ModuleRecord r)
            {
                var guid = moduleNameDictionary.GetGuid(r.Module.Name);
                return appStoreModules.FirstOrDefault(a => a.AppId == guid);
            }

            /// <summary>
            /// Scores each catalogue module by how many of this module's lower-cased name words
            /// also appear among its own words. A one-word module name accepts a single shared
            /// word, while longer names need at least two. For example, module words [email,
            /// template] against app words [email, template, connector] score 2 and qualify, but
            /// [email, sender] scores 1 and is skipped. Only a strictly higher score replaces the
            /// current best, so on a tie the first app in name order wins.
            /// </summary>
            private WindowsShell.MxAppOverview MatchNames(ModuleRecord r)
            {
                var split = StringUtil.DeCamelCase(r.Module.Name, false).ToLower().Split(' ');
                // Empty strings produced by repeated spaces are dropped so they neither count as
                // words nor change the length test below.
                var moduleSplit = split.Where(s => !string.IsNullOrEmpty(s)).ToArray();

                var candidates = 0;
                WindowsShell.MxAppOverview result = null;
                foreach (var app in appStoreModules)
                {
                    var appSubNames = 0;
                    var split2 = StringUtil.DeCamelCase(app.Name, false).ToLower().Split(' ');
                    var appSplit = split2.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                    foreach (var ms in moduleSplit)
                    {
                        if (appSplit.Contains(ms))
                        {
                            appSubNames++;
                        }
                    }

                    if (moduleSplit.Length == 1 || appSubNames > 1)
                    {
                        if (appSubNames > candidates)
                        {
                            candidates = appSubNames;
                            result = app;
                        }
                    }
                }
                return result;
            }
        }
    }
}
