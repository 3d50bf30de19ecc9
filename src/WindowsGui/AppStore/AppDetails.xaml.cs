/*
 * Shows the details of one app store app. The constructor starts two separate background loads,
 * one for the app and one for its version list. ShowApp and ShowAllVersions fill the view when
 * their loads return. ShowError is handed to both loads as the handler that takes an exception.
 * The loaded app is kept in the app field, which the click handlers read. The rating and
 * information requests sign the user in, show a centered modal popup, and then send the data
 * through SafeProgressDo. AppDetailsDataContext exposes the GitHub fields to bindings and raises
 * change notifications for them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.UIFramework.Dialogs;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.DIContainer;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsGui.AppStore.States;
using AppType = Zenranix.Modeler.WindowsShell.AppType;
using MxVersion = Zenranix.Modeler.WindowsShell.MxVersion;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using Point = System.Drawing.Point;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class AppDetails
    {
        readonly ISignInManager signInManager;
        readonly IUrlOpener urlOpener;
        readonly AppStoreGuiManager guiManager;
        /// <summary>
        /// Set only by ShowApp when it gets a non-null app. It stays null while loading or after a
        /// failed load, which is why the download and rate handlers return early on null.
        /// </summary>
        MxApp app;

        /// <summary>
        /// Resolves the sign-in and URL services from the service locator, then starts loading. The
        /// reviews group starts collapsed; grpComments_DataLoaded shows it only when filtered
        /// reviews exist.
        /// </summary>
        public AppDetails(AppStoreGuiManager guiManager, string appId)
        {
            this.InitializeComponent();
            this.signInManager = ServiceLocator.Resolve<ISignInManager>();
            this.urlOpener = ServiceLocator.Resolve<IUrlOpener>();
            this.guiManager = guiManager;

            this.BeginLoadData(appId);
            this.grpReviews.Visibility = Visibility.Collapsed;

            // The data context begins with GitHub info cleared, so the tab is hidden until ShowApp
            // passes the app's info.
            this.MyDataContext = new AppDetailsDataContext();
            this.DataContext = this.MyDataContext;
        }

        public AppDetailsDataContext MyDataContext { get; }

        /// <summary>
        /// Resets the visible fields to a loading state and starts two independent jobs, so either
        /// may finish first. rateButton_MouseLeftButtonDown calls this again so the view picks up a
        /// new review.
        /// </summary>
        void BeginLoadData(string appId)
        {
            this.txtName.Text = "Loading...";
            this.txtDescription.Text = "";
            this.txtPublisher.Text = "";
            this.txtReleaseDate.Text = "";
            this.txtFrameworkVersion.Text = "";
            this.txtReleaseNotes.Text = "";
            this.lblDownloadButton.Content = "";
            this.privateIcon.Visibility = Visibility.Collapsed;

            // Each job gets a result callback and ShowError for exceptions, so a failure in either
            // job overwrites the name text.
            BackgroundUtil.Do(
                () => this.LoadData(appId),
                this.ShowApp,
                this.ShowError
            );

            BackgroundUtil.Do(
                () => this.LoadAllVersions(appId),
                this.ShowAllVersions,
                this.ShowError
            );
        }

        MxApp LoadData(string appId)
        {
            return this.guiManager.DataManager.GetApp(appId);
        }

        void ShowApp(MxApp zeeApp)
        {
            // A null app leaves the loading placeholders in place and changes nothing else.
            if (zeeApp == null)
                return;

            this.app = zeeApp;

            this.txtName.Text = zeeApp.Name;
            this.txtDescription.Text = zeeApp.Description;
            this.txtPublisher.Text = zeeApp.PublisherName;
            this.txtReleaseDate.Text = zeeApp.PublishDate.ToShortDateString();
            // Published environments show their own version number; every other type shows the
            // Zenranix version it targets.
            if (this.app.Type == AppType.PublishedEnvironment)
            {
                this.lblFrameworkVersion.Content = "App Version:";
                this.txtFrameworkVersion.Text = zeeApp.VersionNumber;
            }
            else
            {
                this.lblFrameworkVersion.Content = "Zenranix Version:";
                this.txtFrameworkVersion.Text = zeeApp.FrameworkVersion;
            }
            this.txtType.Text = zeeApp.Type.ToString();
            this.txtPricing.Text = EnumUtil.GetCaption(zeeApp.Pricing);
            this.imgLogo.Source = ImageConversions.FromUrl(zeeApp.LogoUrl);
            this.privateIcon.Visibility = this.app.IsPrivate ? Visibility.Visible : Visibility.Collapsed;

            // Without a support type name, both the label and its header are hidden, and the color
            // string is parsed only when a name exists.
            if (string.IsNullOrEmpty(zeeApp.ContentSupportType?.Name))
            {
                this.SupportCategoryLabel.Visibility = Visibility.Collapsed;
                this.SupportCategoryHeader.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.SupportCategoryLabel.Content = zeeApp.ContentSupportType.Name;
                object color = null;

                // A color string that ColorConverter cannot parse throws FormatException, which is
                // swallowed so the label keeps its default background. A null result also leaves
                // the background unchanged.
                try
                {
                    color = ColorConverter.ConvertFromString(zeeApp.ContentSupportType.Color);
                }
                catch (FormatException)
                {
                    // ignored
                }

                if (color != null)
                    this.SupportCategoryLabel.Background = new SolidColorBrush((Color)color);
            }

            // Trial pricing wins over type and always shows "Request info". Otherwise a published
            // environment shows "Connect" and any other type shows "Download". The click handler
            // applies the same trial check.
            this.lblDownloadButton.Content = zeeApp.Pricing == PricingType.Trial
                ? "Request info"
                : zeeApp.Type == AppType.PublishedEnvironment ? "Connect" : "Download";

            // Compatibility is checked with only the name, ids, type and framework version.
            // VersionId and the file names are filled in only at download time.
            var deploymentInfo = new HandlerInfo
            {
                Name = this.app.Name,
                DownloadId = this.app.AppId,
                AppId = this.app.AppId,
                Type = this.app.Type,
                FrameworkVersion = this.app.FrameworkVersion
            };
            var compatibleResult = this.guiManager.AppStoreAppImporter.IsAppCompatible(deploymentInfo);

            // Trial apps keep the button visible even when incompatible, since clicking it then
            // requests info rather than downloading. The message text is set in both cases but is
            // visible only when the button is hidden.
            var isAppCompatible = compatibleResult.Successful || zeeApp.Pricing == PricingType.Trial;
            this.btnDownload.Visibility = isAppCompatible ? Visibility.Visible : Visibility.Collapsed;
            this.txtDownloadMessage.Visibility = isAppCompatible ? Visibility.Collapsed : Visibility.Visible;
            this.txtDownloadMessage.Text = compatibleResult.ErrorMessage;

            // Only an exactly empty string gets the placeholder text. Any other value, null
            // included, is assigned as it is.
            if (zeeApp.ReleaseNotes != "")
                this.txtReleaseNotes.Text = zeeApp.ReleaseNotes;
            else
                this.txtReleaseNotes.Text = "No release notes.";

            // An absent or whitespace-only website collapses its grid row to zero height rather
            // than hiding the text box alone.
            if (zeeApp.Website == null || zeeApp.Website.Trim() == "")
            {
                this.rowWebsite.MinHeight = 0;
                this.rowWebsite.Height = new GridLength(0);
            }
            else
            {
                this.txtWebsite.Text = zeeApp.Website;
            }

            // All six rating images are collapsed first so that exactly one shows after a reload.
            // A rating from 1 to 5 shows the matching image; any other value falls to rating0.
            this.rating0.Visibility = Visibility.Collapsed;
            this.rating1.Visibility = Visibility.Collapsed;
            this.rating2.Visibility = Visibility.Collapsed;
            this.rating3.Visibility = Visibility.Collapsed;
            this.rating4.Visibility = Visibility.Collapsed;
            this.rating5.Visibility = Visibility.Collapsed;

            switch (zeeApp.Rating)
            {
                case 1:
                    this.rating1.Visibility = Visibility.Visible;
                    break;
                case 2:
                    this.rating2.Visibility = Visibility.Visible;
                    break;
                case 3:
                    this.rating3.Visibility = Visibility.Visible;
                    break;
                case 4:
                    this.rating4.Visibility = Visibility.Visible;
                    break;
                case 5:
                    this.rating5.Visibility = Visibility.Visible;
                    break;
                default:
                    this.rating0.Visibility = Visibility.Visible;
                    break;
            }

            this.grpReviews.DataLoaded += this.grpComments_DataLoaded;

            // The filter over Comments sits in a lambda, so it runs when the group reads the data
            // source. Reviews whose text is null or empty are dropped.
            var dataSource = new ObjectDataSource<MxReview>(() => zeeApp.Comments.Where(r => !string.IsNullOrEmpty(r.Text)));
            this.grpReviews.Init(dataSource, o => new AppDetailsComment(this.guiManager, o), MxAppStoreGroupBoxStyle.List, 0);

            this.pnlCategories.Children.Clear();
            var counter = 0;

            // The second argument is true only for the last subcategory. With three subcategories,
            // counter is 2 on the last pass, and Count - 1 is also 2.
            foreach (var subcategory in zeeApp.Subcategories)
            {
                Control categoryCntrl = new AppDetailsSubCategory(subcategory, (zeeApp.Subcategories.Count - 1) == counter);
                ((AppDetailsSubCategory)categoryCntrl).OnClick += categoryCntrl_OnClick;
                this.pnlCategories.Children.Add(categoryCntrl);
                counter++;
            }

            this.pnlTags.Children.Clear();
            counter = 0;
            // A " , " text item follows every tag but the last, so tags A, B and C fill the panel
            // as A, separator, B, separator, C.
            foreach (var tag in zeeApp.Tags)
            {
                Control tagCntrl = new AppDetailsTag(tag);
                ((AppDetailsTag)tagCntrl).OnClick += this.tagCntrl_OnClick;
                this.pnlTags.Children.Add(tagCntrl);
                if (counter < (zeeApp.Tags.Count - 1))
                {
                    var textItem = new TextItem(this.guiManager, " , ");
                    this.pnlTags.Children.Add(textItem);
                }
                counter++;
            }

            var screenshots = new List<MxScreenshot>();
            foreach (var screenshotUrl in zeeApp.ScreenshotUrls)
            {
                // Each image is requested with "&thumb=false" appended to its URL. All images are
                // built first, then the panel is cleared and refilled in the same order.
                var screenshot = new MxScreenshot(ImageConversions.FromUrl(screenshotUrl + "&thumb=false"));
                screenshots.Add(screenshot);
            }

            this.pnlScreenshots.Children.Clear();
            foreach (var screenshot in screenshots)
            {
                this.pnlScreenshots.Children.Add(new AppDetailsScreenshot(screenshot));
            }

            // The literal "not found" is treated like an empty URL. If navigation to a real URL
            // fails, the handler swaps in the placeholder text and marks the failure handled.
            if (!string.IsNullOrEmpty(zeeApp.DocumentationUrl) && zeeApp.DocumentationUrl != "not found")
            {
                this.frmDocumentation.NavigationFailed += (s, e) =>
                {
                    this.frmDocumentation.Navigate("No documentation.");
                    e.Handled = true;
                };
                this.frmDocumentation.Navigate(new System.Uri(zeeApp.DocumentationUrl));
                this.tabDocumentation.Content = this.frmDocumentation;
            }
            else
                this.frmDocumentation.Navigate("No documentation.");

            // A null GitHubInfo hides the GitHub tab; a non-null one shows it and publishes the
            // repository and release fields.
            this.MyDataContext.SetGitHubInfo(zeeApp.GitHubInfo);
        }

        List<MxVersion> LoadAllVersions(string appId)
        {
            return this.guiManager.DataManager.GetAllVersions(appId);
        }

        /// <summary>
        /// Clears the panel before adding, so a repeated load replaces the list instead of
        /// appending to it.
        /// </summary>
        void ShowAllVersions(List<MxVersion> versions)
        {
            this.allVersionsPanel.Children.Clear();
            foreach (var version in versions)
                this.allVersionsPanel.Children.Add(new AppDetailsVersion(this.guiManager, version));
        }

        /// <summary>
        /// The exception itself is not displayed; only the name line changes, and the other fields
        /// keep whatever they last held.
        /// </summary>
        void ShowError(Exception ex)
        {
            this.txtName.Text = $"Unable to connect to the Zenranix AppStore.";
        }

        void grpComments_DataLoaded()
        {
            // The reviews stay collapsed when no review with text survives the filter.
            if (!this.grpReviews.IsEmpty)
                this.grpReviews.Visibility = Visibility.Visible;
        }

        void categoryCntrl_OnClick(MxSubcategory obj)
        {
            this.guiManager.EnterState(new SubcategoryDetailsState(this.guiManager, obj));
        }

        void tagCntrl_OnClick(MxTag obj)
        {
            this.guiManager.EnterState(new TagDetailsState(this.guiManager, obj));
        }

        /// <summary>
        /// Trial apps go to the information request and never download. For other apps, the app id
        /// fills DownloadId, AppId and VersionId, and the source file name fills both AppFileName
        /// and FilePath.
        /// </summary>
        void downloadButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.app == null)
                return;

            if (this.app.Pricing == PricingType.Trial)
            {
                this.RequestInformation(this.app);
                return;
            }

            var info = new HandlerInfo
            {
                Name = this.app.Name,
                DownloadId = this.app.AppId,
                AppId = this.app.AppId,
                VersionId = this.app.AppId,
                Type = this.app.Type,
                FrameworkVersion = this.app.FrameworkVersion,
                AppFileName = this.app.SourceFileName,
                FilePath = this.app.SourceFileName
            };

            this.guiManager.Downloader.Download(info);
        }

        void txtPublisher_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.guiManager.EnterState(new PublisherDetailsState(this.guiManager, this.app.PublisherType, this.app.PublisherNumber));
        }

        void txtWebsite_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.urlOpener.OpenUrl(this.txtWebsite.Text);
        }

        void rateButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // After Rate returns, the view reloads even if sign-in failed or the popup was
            // cancelled, because Rate's early returns end only Rate itself.
            if (this.app == null)
                return;

            this.Rate(this.app.AppId);
            this.BeginLoadData(this.app.AppId);
        }

        void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            this.urlOpener.OpenUrl(e.Uri.ToString());
        }

        /// <summary>
        /// Nothing is sent unless sign-in succeeds and the popup returns true. A null DialogResult
        /// counts as a cancel.
        /// </summary>
        void RequestInformation(MxApp mxApp)
        {
            if (!this.signInManager.SignIn())
                return;

            var popup = new RequestInfoPopup(mxApp);
            // Centers the popup over the main form. For a middle point at (800, 450) and a 400 by
            // 300 popup, Left is 800 - 200 = 600 and Top is 450 - 150 = 300.
            var center = ModelerGui.Instance.MainForm.Bounds.GetMiddlePoint();

            popup.Left = center.X - (popup.Width / 2.0);
            popup.Top = center.Y - (popup.Height / 2.0);
            popup.ShowAsModalDialog();

            if (popup.DialogResult == null || popup.DialogResult == false)
                return;

            // Sends the signed-in user's name and password with the subject and message. A failure
            // is reported by SafeProgressDo's dialog, and its Result is not checked here.
            SafeProgressDo("Submitting request for information...",
                ()
                    => this.guiManager.DataManager.RequestInformation(mxApp.AppId, popup.Subject, popup.Message,
                        this.signInManager.SignedInUser.UserName,
                        this.signInManager.SignedInUser.Password));
        }

        /// <summary>
        /// Fetches the user's existing review first so the popup can be prefilled, and shows no
        /// popup if that fetch fails. A null review means no earlier rating and opens an empty
        /// popup.
        /// </summary>
        void Rate(string appId)
        {
            if (!this.signInManager.SignIn())
                return;

            MxReview review = null;
            var result = SafeProgressDo("Obtaining current review...",
                ()
                    =>
                    {
                        // The lambda writes to the captured review variable, which is read only
                        // after the progress call has returned.
                        review = this.guiManager.DataManager.GetReview(appId, this.signInManager.SignedInUser.UserName);
                    });

            if (!result.Successful)
                return;

            RatingPopup popup;
            if (review == null)
                popup = new RatingPopup();
            else
                popup = new RatingPopup(review.Rating, review.Text);

            var center = ModelerGui.Instance.MainForm.Bounds.GetMiddlePoint();

            popup.Left = center.X - (popup.Width / 2.0);
            popup.Top = center.Y - (popup.Height / 2.0);
            popup.ShowAsModalDialog();

            // DialogResult.Value is read only after the null check, so a closed-without-result
            // popup cannot throw here.
            if (popup.DialogResult == null || !popup.DialogResult.Value)
                return;

            SafeProgressDo("Submitting review...",
                ()
                    =>
                    {
                        this.guiManager.DataManager.SubmitReview(appId, popup.Rating, popup.ReviewText, this.signInManager.SignedInUser.UserName, this.signInManager.SignedInUser.Password);
                    });
        }

        /// <summary>
        /// Turns a ProgressException from ProgressUtil.Do into an error dialog, with the inner
        /// exception's full text, and a failed Result carrying the inner message. Other exception
        /// types propagate to the caller. Success returns Result.Success.
        /// </summary>
        static Result SafeProgressDo(string message, System.Action action)
        {
            try
            {
                ProgressUtil.Do(message, action);
                return Result.Success();
            }
            catch (ProgressException e)
            {
                Dialogs.Error("An error occurred while connecting to the Zenranix App Store.",
                    e.InnerException.ToString());
                return Result.Failure(e.InnerException.Message);
            }
        }

        void OnSupportCategoryLabelClicked(object sender, RoutedEventArgs e)
        {
            // Does nothing until an app with a support type is loaded. This link opens through
            // OpenUrlWithModelerQuery, whereas the website link uses plain OpenUrl.
            if (this.app?.ContentSupportType == null)
                return;

            var targetUrl = this.app.ContentSupportType.Link;
            this.urlOpener.OpenUrlWithModelerQuery(targetUrl);
        }
    }

    /// <summary>
    /// Binding source for the GitHub tab. Its properties change only through SetGitHubInfo, which
    /// raises PropertyChanged after each assignment so bound elements refresh.
    /// </summary>
    public sealed class AppDetailsDataContext : INotifyPropertyChanged
    {
        public AppDetailsDataContext()
        {
            this.SetGitHubInfo(null);
        }

        /// <summary>
        /// With null info, only the tab visibility changes, and it becomes Hidden rather than
        /// Collapsed. The repository and release fields keep their previous values.
        /// </summary>
        public void SetGitHubInfo(GitHubInfo info)
        {
            this.GitHubTabVisible = info != null ? Visibility.Visible : Visibility.Hidden;
            this.OnPropertyChanged(nameof(this.GitHubTabVisible));

            if (info != null)
            {
                this.RepositoryFullName = info.RepositoryFullName;
                this.OnPropertyChanged(nameof(this.RepositoryFullName));

                this.RepositoryUrl = info.RepositoryUrl;
                this.OnPropertyChanged(nameof(this.RepositoryUrl));

                // The boolean is turned into Visible or Hidden here, so bindings receive a
                // Visibility value directly.
                this.HasReleaseUrl = info.HasReleaseUrl ? Visibility.Visible : Visibility.Hidden;
                this.OnPropertyChanged(nameof(this.HasReleaseUrl));

                this.ReleaseTagName = info.ReleaseTagName;
                this.OnPropertyChanged(nameof(this.ReleaseTagName));

                this.ReleaseUrl = info.ReleaseUrl;
                this.OnPropertyChanged(nameof(this.ReleaseUrl));
            }
        }

        public Visibility GitHubTabVisible { get; private set; }

        public string RepositoryFullName { get; private set; }

        public string RepositoryUrl { get; private set; }

        public Visibility HasReleaseUrl { get; private set; }

        public string ReleaseTagName { get; private set; }

        public string ReleaseUrl { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising when nothing is subscribed, as with the
            // constructor's call before any binding attaches.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
