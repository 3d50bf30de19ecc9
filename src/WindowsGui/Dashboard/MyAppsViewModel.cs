/*
 * Backs the My Apps list of the dashboard by merging recent local projects and cloud projects into
 * MyApp entries, filtering them by a case-insensitive search and trimming them to six unless the
 * user asks for all. Every refresh goes through UpdateApps, which recomputes the bound flags and
 * the button text. The constructor, the ShowAllApps and SearchText setters and the change events
 * of the settings and the connector all call it. Local entries are built through a memoized
 * function that is recreated whenever either source reports a change. The sign-in flag and the
 * lazily built help links are kept alongside for the view.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    internal class MyAppsViewModel : ViewModel
    {
        /// <summary>
        /// Number of apps shown while the list is collapsed, and also the base for the count in the
        /// show-all button text.
        /// </summary>
        private const int INITIAL_NUMBER_OF_APPS = 6;

        private static readonly ImageSource defaultAppImage = ImageConversions.FromUrl("pack://application:,,,/Modeler;component/Resources/Dashboard/DefaultAppImage.png");
        /// <summary>
        /// The links are built lazily, so Icons.xaml is loaded only when DiscoverZenranixLinks is
        /// first read.
        /// </summary>
        private readonly Lazy<IEnumerable<DiscoverZenranixLink>> discoverMandixLinks;
        private readonly IModelerSettingsManager settingsManager;
        private readonly ISprintrConnector sprintrConnector;
        private readonly ISignInManager signInManager;
        private readonly IUrlOpener urlOpener;
        private readonly IAppDescriptionProvider appDescriptionProvider;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private bool _showAllApps;
        private IList<MyApp> _myApps;
        private string _searchText = "";
        private bool _noApps;
        private bool _isSignedIn;
        private string _showAllAppsText;
        private bool _showShowAllAppsButton;
        private bool _noSearchResults;
        /// <summary>
        /// Builds a MyApp for a recent project path; it is wrapped by Memoize and swapped for a
        /// fresh wrapper in CleanUpdateApps.
        /// </summary>
        private Func<string, MyApp> myAppFromRecentProject;
        
        public MyAppsViewModel([NotNull] IModelerSettingsManager settingsManager, [NotNull] ISprintrConnector sprintrConnector, [NotNull] ISignInManager signInManager, [NotNull] IUrlOpener urlOpener, IAppDescriptionProvider appDescriptionProvider, IGuiThreadExecutor guiThreadExecutor)
        {
            if (settingsManager == null) throw new ArgumentNullException("settingsManager");
            if (sprintrConnector == null) throw new ArgumentNullException("sprintrConnector");
            if (signInManager == null) throw new ArgumentNullException("signInManager");
            if (urlOpener == null) throw new ArgumentNullException("urlOpener");

            this.settingsManager = settingsManager;
            this.sprintrConnector = sprintrConnector;
            this.signInManager = signInManager;
            this.urlOpener = urlOpener;
            this.appDescriptionProvider = appDescriptionProvider;
            this.guiThreadExecutor = guiThreadExecutor;
            // This must exist before UpdateApps runs below, because GetAllApps maps recent paths
            // through it.
            myAppFromRecentProject = new Func<string, MyApp>(FromRecentApp).Memoize();
            discoverMandixLinks = new Lazy<IEnumerable<DiscoverZenranixLink>>(InitializeDiscoverZenranixLinks);

            // Both sources use the clean refresh, so entries built from older project data are not
            // reused.
            settingsManager.Settings.RecentProjectsChanged += CleanUpdateApps;
            sprintrConnector.ProjectsChanged += CleanUpdateApps;
            // IsSignedIn starts from the current state and follows sign-in and sign-out events.
            signInManager.UserSignedIn += UpdateIsSignedIn;
            signInManager.UserSignedOut += UpdateIsSignedIn;
            UpdateIsSignedIn();

            // Fills MyApps and the derived flags once, so the view has data before any change
            // event fires.
            UpdateApps();
        }

        public bool NoApps
        {
            get { return _noApps; }
            private set { SetField(ref _noApps, value); }
        }

        public bool ShowAllApps
        {
            get { return _showAllApps; }
            set
            {
                SetField(ref _showAllApps, value);
                // Changing this refreshes the list at once: true shows every filtered app, and
                // false cuts the list back to six.
                UpdateApps();
            }
        }

        public IList<MyApp> MyApps
        {
            get { return _myApps; }
            private set { SetField(ref _myApps, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                SetField(ref _searchText, value);
                // A new search collapses the list again; this setter already refreshes, and the
                // call below refreshes with the final state.
                ShowAllApps = false;
                UpdateApps();
            }
        }

        public bool NoSearchResults
        {
            get { return _noSearchResults; }
            set { SetField(ref _noSearchResults, value); }
        }
        
        public bool IsSignedIn
        {
            get { return _isSignedIn; }
            set { SetField(ref _isSignedIn, value); }
        }
        public bool ShowShowAllAppsButton
        {
            get { return _showShowAllAppsButton; }
            set { SetField(ref _showShowAllAppsButton, value); }
        }

        public string ShowAllAppsText
        {
            get { return _showAllAppsText; }
            set { SetField(ref _showAllAppsText, value); }
        }

        public IEnumerable<DiscoverZenranixLink> DiscoverZenranixLinks
        {
            get { return discoverMandixLinks.Value; }
        }

        public void OpenUrl(string url)
        {
            urlOpener.OpenUrlWithModelerQuery(url);
        }

        private void UpdateIsSignedIn()
        {
            IsSignedIn = signInManager.IsUserSignedIn;
        }

        private void CleanUpdateApps()
        {
            myAppFromRecentProject = new Func<string, MyApp>(FromRecentApp).Memoize();
            UpdateApps();
        }

        private void UpdateApps()
        {
            List<MyApp> allApps = null;
            // allApps is assigned inside the delegate and read right after, so this relies on
            // Execute having run the delegate before it returns; ToList also forces the lazy
            // Select calls to run there.
            guiThreadExecutor.Execute(() => { allApps = GetAllApps().ToList(); });

            // NoApps looks at the unfiltered list, while NoSearchResults looks at what the search
            // leaves, so the view can tell an empty list from a search that matches nothing.
            NoApps = !allApps.Any();

            List<MyApp> filteredApps = GetFilteredApps(allApps).ToList();
            NoSearchResults = !filteredApps.Any();

            MyApps = ShowAllApps ? filteredApps : filteredApps.Take(INITIAL_NUMBER_OF_APPS).ToList();

            // For example, with search text and 9 matches the button reads "Show all results (3
            // more)", while with no search text it reads "Show more Apps".
            ShowAllAppsText = SearchText == "" ? "Show more Apps" : $"Show all results ({filteredApps.Count - INITIAL_NUMBER_OF_APPS} more)";
            // The button appears only while the list is collapsed and more than six apps match, so
            // with exactly six it stays hidden.
            ShowShowAllAppsButton = !ShowAllApps && filteredApps.Count > INITIAL_NUMBER_OF_APPS;
        }

        private List<DiscoverZenranixLink> InitializeDiscoverZenranixLinks()
        {
            // Loads the icon templates from a relative URI, and each getIcon call casts the
            // looked-up resource to DataTemplate, so a missing key yields null and a resource of
            // another type throws.
            var icons = new ResourceDictionary {Source = new Uri(@"\Dashboard\Views\Icons.xaml", UriKind.Relative)};
            Func<string, DataTemplate> getIcon = name => (DataTemplate) icons[name];

            return new List<DiscoverZenranixLink>
            {
                new DiscoverZenranixLink(getIcon("TrainingIcon"), "Training", "https://training.example/"),
                new DiscoverZenranixLink(getIcon("DocumentationIcon"), "Documentation", "https://docs.example/"),
                new DiscoverZenranixLink(getIcon("ForumIcon"), "Forum", "https://forum.example/"),
                new DiscoverZenranixLink(getIcon("ModelshareIcon"), "Model Share", "https://modelshare.example/"),
                new DiscoverZenranixLink(getIcon("AtlasUIIcon"), "Atlas UI", "https://atlas.example"),
                new DiscoverZenranixLink(getIcon("SupportIcon"), "Support", "https://support.example/"),
                new DiscoverZenranixLink(getIcon("BlogIcon"), "Blog", "https://blog.example/tag/developers/")
            };
        }

        private IEnumerable<MyApp> GetAllApps()
        {
            // Local entries come first, then cloud ones, and both sequences stay lazy until
            // UpdateApps calls ToList.
            IEnumerable<MyApp> localApps = settingsManager.Settings.GetRecentProjects().Select(myAppFromRecentProject);
            IEnumerable<MyApp> cloudApps = sprintrConnector.Projects.Select(FromSprintrProject);
            return localApps.Concat(cloudApps);
        }

        private IEnumerable<MyApp> GetFilteredApps(IList<MyApp> allApps)
        {
            // Both sides are lowercased with the invariant culture, so "shop" matches an app named
            // "WebShop", and an empty search keeps every app.
            string lowerSearchText = SearchText.ToLowerInvariant();
            return allApps.Where(a => string.IsNullOrEmpty(lowerSearchText) || a.AppDescription.Name.ToLowerInvariant().Contains(lowerSearchText));
        }

        private MyApp FromRecentApp(string projectFilePath)
        {
            ImageSource image = defaultAppImage;
            // A recent project that is linked to a cloud project shows that project's image;
            // otherwise the default picture is used.
            ISprintrProject sprintrProject = sprintrConnector.GetSprintrProject(projectFilePath);
            if (sprintrProject != null)
            {
                image = GetImageSource(sprintrProject);
            }

            AppDescription appDescription = appDescriptionProvider.GetOnDiskAppDescription(projectFilePath, "Local project");
            return new MyApp { AppDescription = appDescription, Image = image };
        }

        private MyApp FromSprintrProject(ISprintrProject sprintrProject)
        {
            return new MyApp
            {
                AppDescription = appDescriptionProvider.GetOnlineAppDescription(sprintrProject),
                Image = GetImageSource(sprintrProject)
            };
        }

        /// <summary>
        /// A null or empty Base64Image yields the shared default image, and any other value is
        /// decoded, with Convert.FromBase64String throwing FormatException if it is not valid
        /// Base64.
        /// </summary>
        private static ImageSource GetImageSource(ISprintrProject sprintrProject)
        {
            if (string.IsNullOrEmpty(sprintrProject.Base64Image))
            {
                return defaultAppImage;
            }

            var bitmapSource = new System.Windows.Media.Imaging.BitmapImage();
            // StreamSource has to be set between BeginInit and EndInit for the BitmapImage to load
            // from it.
            bitmapSource.BeginInit();
            bitmapSource.StreamSource = new System.IO.MemoryStream(Convert.FromBase64String(sprintrProject.Base64Image));
            bitmapSource.EndInit();

            return bitmapSource;
        }
    }
}
