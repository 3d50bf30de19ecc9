using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.Main
{
    /// <summary>
    /// Defines page 1 of the New Application wizard: the app name and its layout, either blank or
    /// one of the "my first app" layouts of the App Store. The app can be created from this page
    /// at once; Next leads to the settings page (NextForm).
    /// </summary>
    public class CreateAppForm : IHasNextWizardForm, IFinalWizardForm
    {
        /// <summary>
        /// Stands for the blank layout among the layout choices.
        /// </summary>
        private static readonly MxAppOverview blankLayout = new MxAppOverview { Name = "Blank" };

        /// <summary>
        /// Apps per App Store request while looking for the layouts among all public apps.
        /// </summary>
        private const int LAYOUTS_PAGE_SIZE = 50;

        private readonly List<MxAppOverview> layouts;
        private string appName;
        private MxAppOverview selectedLayout;

        public CreateAppForm(string appName)
        {
            this.appName = appName;
            layouts = new List<MxAppOverview> { blankLayout };
            layouts.AddRange(GetAppStoreLayouts());

            // The layout chosen last time is chosen again while the App Store still offers it;
            // otherwise the app starts blank.
            var lastLayout = layouts.FirstOrDefault(l => l != blankLayout && l.AppId == WindowsModeler.Container.LastSelectedAppId);
            selectedLayout = lastLayout ?? blankLayout;
        }

        /// <summary>
        /// Raised on every change of the app name.
        /// </summary>
        public event Action AppNameChanged;

        public string AppName
        {
            get { return appName; }
        }

        public IWizardForm NextForm { get; set; }

        public bool BlankLayoutSelected
        {
            get { return selectedLayout == blankLayout; }
        }

        /// <summary>
        /// The App Store id of the chosen layout; null for the blank layout.
        /// </summary>
        public string SelectedAppId
        {
            get { return selectedLayout.AppId; }
        }

        public string Title
        {
            get { return "Create New App"; }
        }

        public void Activated()
        {
        }

        public void CollectControls(IGroup grp, WizardFormSpec controller)
        {
            GroupBoxSpec appGroup = grp.AddGroupBox("App");
            appGroup.AddTextBox("App name")
                .Get(() => appName)
                .Set(SetAppName)
                .Validate(() => appName.Trim() == ""
                    ? new Validation(ValidationType.Error, "Please enter a name for the app.")
                    : null);

            GroupBoxSpec layoutGroup = grp.AddGroupBox("Layout");
            layoutGroup.AddRadioButtons("Layout", layouts, l => l.Name, vertical: true)
                .Get(() => selectedLayout)
                .Set(SetLayout)
                .ShowLabel(false);
            // Without a signed-in user the App Store is not asked for layouts.
            if (!WindowsModeler.Container.MxID.IsUserSignedIn)
            {
                layoutGroup.AddLabel("Sign in to choose a layout from the App Store.");
            }
        }

        private void SetAppName(string name)
        {
            appName = name;
            if (AppNameChanged != null)
                AppNameChanged();
        }

        private void SetLayout(MxAppOverview layout)
        {
            selectedLayout = layout;
            // Remembered for the next new app; the blank layout clears the choice.
            WindowsModeler.Container.LastSelectedAppId = layout.AppId;
        }

        /// <summary>
        /// The "my first app" layouts of the App Store, in store order; none when nobody is signed
        /// in.
        /// </summary>
        private static IEnumerable<MxAppOverview> GetAppStoreLayouts()
        {
            var mxID = WindowsModeler.Container.MxID;
            if (!mxID.IsUserSignedIn)
                return Enumerable.Empty<MxAppOverview>();

            var mx = new authentication { username = mxID.UserName, password = mxID.Password };
            var appStoreDataManager = new AppStoreDataManager(mx, ModelerGui.Instance.AppStoreServiceName, LAYOUTS_PAGE_SIZE);
            return Dialogs.ProgressDo("Retrieving app layouts...", () =>
            {
                var source = appStoreDataManager.GetNewAppsDataSource(PrivacyType.Public);
                int pages = source.GetNumberOfPages();
                return Enumerable.Range(0, pages)
                    .SelectMany(page => source.GetObjects(page))
                    .Where(app => app.Type == AppType.MyFirstApp)
                    .ToList();
            });
        }

        public bool Skip()
        {
            return false;
        }

        public IWizardForm Next(bool skip)
        {
            return NextForm;
        }

        public bool IsNextButtonEnabled()
        {
            return NextForm != null;
        }

        /// <summary>
        /// Always accepts. Validation is done by the control validators.
        /// </summary>
        public bool PressOk()
        {
            return true;
        }
    }
}
