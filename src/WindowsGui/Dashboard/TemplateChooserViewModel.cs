/*
 * Backs the dashboard's template chooser. It loads App Store categories and the templates of the
 * active category, then splits the templates into pages of six with one pager item per page.
 * Signing in or out reloads everything; when signed out, only the blank template is offered, and a
 * failed template load adds it only in the default category. Retrieval runs through callbacks that
 * hop onto the UI dispatcher, and a request counter makes template callbacks from superseded
 * requests do nothing. Category, NewAppTemplate and PagerItem hold the per-item state the view
 * binds to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.UserManagement;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	internal class TemplateChooserViewModel : ViewModel
	{
		private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Page size used both to count pager items and to slice VisibleTemplates.
		/// </summary>
		private const int NUMBER_OF_TEMPLATES_PER_PAGE = 6;

		private readonly ISignInManager signInManager;
		private readonly IDashboardDataRetriever dataRetriever;

		private string activeCategoryName;
		private bool _isLoading;
		private bool _isSignedIn;

		/// <summary>
		/// Failure flags read by DataRetrievalFailed; GetCategories resets both, GetTemplates only
		/// getTemplatesFailed.
		/// </summary>
		private bool getTemplatesFailed;
		private bool getCategoriesFailed;
		/// <summary>
		/// Incremented by each GetTemplates call; callbacks compare it with the value they captured
		/// to drop stale results.
		/// </summary>
		private int templateRequestId;

		public TemplateChooserViewModel([NotNull] ISignInManager signInManager, [NotNull] IDashboardDataRetriever dataRetriever)
		{
			if (signInManager == null)
				throw new ArgumentNullException("signInManager");
			
			if (dataRetriever == null)
				throw new ArgumentNullException("dataRetriever");

			this.signInManager = signInManager;
			this.dataRetriever = dataRetriever;
			// Both events call the same handler, which reloads categories from the current sign-in
			// state.
			signInManager.UserSignedIn += UpdateIsSignedIn;
			signInManager.UserSignedOut += UpdateIsSignedIn;

			Templates = new ObservableCollection<NewAppTemplate>();
			VisibleTemplates = new ObservableCollection<NewAppTemplate>();
			PagerItems = new ObservableCollection<PagerItem>();
			Categories = new ObservableCollection<Category>();

			// Categories is still empty here, so this is the empty string until categories arrive.
			activeCategoryName = DefaultCategoryName;
			IsSignedIn = signInManager.IsUserSignedIn;

			// Starts loading in the constructor; when signed out, this fills in just the blank
			// template synchronously.
			GetCategories();
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set { SetField(ref _isLoading, value); }
		}

		public bool IsSignedIn
		{
			get { return _isSignedIn; }
			set { SetField(ref _isSignedIn, value); }
		}

		public bool IsPagerVisible
		{
			// The pager only shows with at least two pages.
			get { return PagerItems != null && PagerItems.Count > 1; }
		}

		public bool DataRetrievalFailed
		{
			get { return getCategoriesFailed || getTemplatesFailed; }
		}

		private string DefaultCategoryName
		{
			get
			{
				var category = Categories.FirstOrDefault();
				// The first category in Number order is the default; with no categories it is the
				// empty string, which then matches the active name after a signed-out or failed
				// category load.
				return category?.Name ?? "";
			}
		}

		/// <summary>
		/// Setting this selects the matching Category and reloads templates, even when the value is
		/// unchanged; the getter is private.
		/// </summary>
		public string ActiveCategoryName
		{
			private get { return activeCategoryName; }
			set
			{
				SetField(ref activeCategoryName, value);

				UpdateSelectedCategory();
				GetTemplates();
			}
		}

		public ObservableCollection<Category> Categories { get; }
		public ObservableCollection<NewAppTemplate> Templates { get; }
		public ObservableCollection<NewAppTemplate> VisibleTemplates { get; }
		public ObservableCollection<PagerItem> PagerItems { get; }

		private void UpdateIsSignedIn()
		{
			// The update runs on the UI dispatcher before touching bound properties and
			// collections.
			Application.Current.Dispatcher.Invoke(() =>
			                                      {
				                                      IsSignedIn = signInManager.IsUserSignedIn;
																							GetCategories();
			                                      });
		}

		private void UpdateSelectedCategory()
		{
			// An unknown name leaves every category's selection as it was.
			var activeCategory = Categories.FirstOrDefault(c => c.Name == ActiveCategoryName);
			if (activeCategory == null)
				return;

			foreach (var category in Categories)
				category.IsSelected = false;

			activeCategory.IsSelected = true;
		}

		private void GetPagerItems()
		{
			// Raised here because a pager rebuild ends both the success and the failure path of a
			// template load.
			OnPropertyChanged("DataRetrievalFailed");

			PagerItems.Clear();
			var templateCount = Templates.Count;

			// Reserves a page slot for the blank template, when it is not in the list yet and the
			// count falls on a page boundary.
			// For example, 6 templates become 7, which gives 2 pager items instead of 1.
			if (ActiveCategoryName == DefaultCategoryName && !Templates.Any(t => t.IsBlankTemplate) && templateCount % NUMBER_OF_TEMPLATES_PER_PAGE == 0)
				templateCount++;

			// For example, in a non-default category 13 templates give ceil(13/6) = 3 items and 0
			// templates give none; in the default category 0 templates still give 1.
			var pagerItemsNeeded = (int) Math.Ceiling(templateCount/(double) NUMBER_OF_TEMPLATES_PER_PAGE);
			for (int i = 0; i < pagerItemsNeeded; i++)
				PagerItems.Add(new PagerItem(i));

			// Always shows the first page after a rebuild, even when there are no pager items.
			SetActivePagerItem(0);
		}

		private void GetCategories()
		{
			getTemplatesFailed = false;
			getCategoriesFailed = false;
			OnPropertyChanged("DataRetrievalFailed");

			// Clears the previous selection before anything is reloaded.
			Categories.Clear();
			// Assigns the field directly, bypassing the setter, so no template load starts yet.
			activeCategoryName = DefaultCategoryName;

			// Signed out, no categories are requested; templates load straight away and yield only
			// the blank template.
			if (!IsSignedIn)
			{
				GetTemplates();

				return;
			}

			IsLoading = true;
			dataRetriever.GetCategories(
			                            categories =>
			                            {
				                            Application.Current.Dispatcher.Invoke(() =>
				                                                                  {
					                                                                  // A null result still clears IsLoading, but it
					                                                                  // leaves Categories empty and loads no templates.
					                                                                  if (categories != null)
					                                                                  {
						                                                                  // Categories are listed in ascending Number order,
						                                                                  // which makes the lowest-numbered one the default.
						                                                                  foreach (var category in categories.ToList().OrderBy(c => c.Number))
							                                                                  Categories.Add(new Category()
							                                                                                 {
								                                                                                 Name = category.Name
							                                                                                 });

						                                                                  // Going through the setter selects the default
						                                                                  // category and starts its template load.
						                                                                  ActiveCategoryName = DefaultCategoryName;
					                                                                  }

					                                                                  IsLoading = false;
				                                                                  });
			                            }, exceptions =>
				                               {
					                               getCategoriesFailed = true;

					                               Application.Current.Dispatcher.Invoke(() =>
					                                                                     {
						                                                                     OnDataRetrievalFailed(exceptions);

						                                                                     // No need to retrieve categories. Just go immediately to the templates
						                                                                     GetTemplates();
					                                                                     });
				                               });
		}

		/// <summary>
		/// Marks the item with the given index active and shows templates index*6 to index*6+5; for
		/// example, page 1 shows templates 6 to 11, or fewer on the last page. An index with no
		/// pager item leaves every item inactive.
		/// </summary>
		public void SetActivePagerItem(int index)
		{
			foreach (var pagerItem in PagerItems)
				pagerItem.IsActive = pagerItem.Index == index;

			// Set the templates
			VisibleTemplates.Clear();
			VisibleTemplates.AddRange(Templates
				                          .Skip(index*NUMBER_OF_TEMPLATES_PER_PAGE)
				                          .Take(NUMBER_OF_TEMPLATES_PER_PAGE));

			// IsPagerVisible is computed from PagerItems, so its change is announced here
			// explicitly.
			OnPropertyChanged("IsPagerVisible");
			OnPropertyChanged("VisibleTemplates");
		}

		private void GetTemplates()
		{
			getTemplatesFailed = false;
			// Incrementing happens before the signed-out branch too, so a pending request is also
			// superseded when the user signs out.
			var requestId = ++templateRequestId;
			// Both lists are cleared first; a late callback from an earlier request is ignored.
			VisibleTemplates.Clear();
			Templates.Clear();

			if (!IsSignedIn)
			{
				IsLoading = false;
				// Signed out, the blank template is the only entry, whatever the category.
				AddBlankTemplate();
				GetPagerItems();

				return;
			}

			IsLoading = true;
			dataRetriever.GetTemplates(ActiveCategoryName, templates =>
				                                               {
					                                               Application.Current.Dispatcher.Invoke(() =>
					                                                                                     {
						                                                                                     // Checked on the UI thread, where GetTemplates also
						                                                                                     // runs, so the comparison sees the latest request
						                                                                                     // id.
						                                                                                     if (requestId != templateRequestId)
							                                                                                     return;
						                                                                                     if (templates != null)
						                                                                                     {
							                                                                                     foreach (var tpl in templates.ToList()
							                                                                                                                  .OrderBy(t => t.SortIndex))
								                                                                                     AddAppStoreTemplate(tpl);

							                                                                                     // The blank template is appended after the App Store
							                                                                                     // ones, so it lands on the last page of the default
							                                                                                     // category.
							                                                                                     if (ActiveCategoryName == DefaultCategoryName)
								                                                                                     AddBlankTemplate();
						                                                                                     }

						                                                                                     // Pager items are rebuilt even for a null result,
						                                                                                     // which leaves the list empty.
						                                                                                     GetPagerItems();

						                                                                                     IsLoading = false;
					                                                                                     });
				                                               }, exceptions =>
					                                                  {
						                                                  // Checked both before and inside the dispatcher
						                                                  // call, so a stale failure neither sets the failure
						                                                  // flag nor touches the lists.
						                                                  if (requestId != templateRequestId)
							                                                  return;
						                                                  getTemplatesFailed = true;

						                                                  Application.Current.Dispatcher.Invoke(() =>
						                                                                                        {
							                                                                                        if (requestId != templateRequestId)
								                                                                                        return;
							                                                                                        OnDataRetrievalFailed(exceptions);

							                                                                                        // Always add the blank template in the default category
							                                                                                        if (ActiveCategoryName == DefaultCategoryName)
								                                                                                        AddBlankTemplate();

							                                                                                        GetPagerItems();
						                                                                                        });
					                                                  });
		}

		/// <summary>
		/// Builds a NewAppTemplate from an App Store overview; the blank thumbnail is set first as
		/// the fallback for when the logo cannot be loaded.
		/// </summary>
		private void AddAppStoreTemplate(AppTemplateOverviewDataSource appOverview)
		{
			var template = new NewAppTemplate();
			template.IsBlankTemplate = false;
			template.AppVersionId = appOverview.Uuid;
			template.AppZenranixVersion = appOverview.ModelerVersion;
			template.Name = appOverview.Title;
			template.Description = appOverview.Description;
			template.Thumbnail = ImageConversions.FromUrl("pack://application:,,,/Modeler;component/Resources/Dashboard/BlankTemplateThumbnail.png");

			var screenshots = new List<BitmapImage>();

			try
			{
				template.Thumbnail = ImageConversions.FromUrl(appOverview.LogoUrl);
				// Each screenshot URL, taken from the first tuple item, gets "&thumb=false"
				// appended before loading.
				screenshots = appOverview.SchreenshotInfo.Select(scr => scr.Item1).Select(url => ImageConversions.FromUrl(url + "&thumb=false")).ToList();
			}
			catch (Exception)
			{
				// Likely a problem with fetching the image from the source; if one picture is not reachable then better not to display any
			}

			// If the screenshot list is empty, because there were none or loading threw, the
			// thumbnail doubles as the screenshot; this is the blank image when the logo itself
			// failed.
			template.Screenshot = screenshots.Any() ? screenshots.First() : template.Thumbnail;

			Templates.Add(template);
		}

		/// <summary>
		/// Creates the blank template from bundled pack resources, so it needs no App Store data
		/// and can be offered when signed out or after a failure.
		/// </summary>
		private void AddBlankTemplate()
		{
			var template = new NewAppTemplate();
			template.IsBlankTemplate = true;
			template.Name = "Blank";
			template.Description = "The Blank starting point is an empty project with a basic theme and no additional modules configured. If you need Free App deployment support, please use one of the other starting points.";
			template.Thumbnail = ImageConversions.FromUrl("pack://application:,,,/Modeler;component/Resources/Dashboard/BlankTemplateThumbnail.png");
			template.Screenshot = ImageConversions.FromUrl("pack://application:,,,/Modeler;component/Resources/Dashboard/BlankTemplateScreenshot.png");

			Templates.Add(template);
		}

		/// <summary>
		/// Logs each exception, hides the pager and clears the loading state; the caller decides
		/// whether to add the blank template.
		/// </summary>
		private void OnDataRetrievalFailed(IEnumerable<Exception> exceptions)
		{
			foreach (var exception in exceptions)
				logger.ErrorException("Failed to retrieve data from the App Store", exception);

			PagerItems.Clear();
			OnPropertyChanged("IsPagerVisible");
			OnPropertyChanged("DataRetrievalFailed");
			IsLoading = false;
		}
	}

	/// <summary>
	/// Selectable category entry that keeps only the App Store category name and whether it is
	/// selected.
	/// </summary>
	internal sealed class Category : ViewModel
	{
		private bool isSelected;
		private string name;

		public string Name
		{
			get { return name; }
			set { SetField(ref name, value); }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set { SetField(ref isSelected, value); }
		}
	}

	/// <summary>
	/// Template data shown in the chooser and details views; AppVersionId and AppZenranixVersion
	/// are only set for App Store templates.
	/// </summary>
	public class NewAppTemplate
	{
		public bool IsBlankTemplate { get; set; }
		public string AppVersionId { get; set; }
		public string AppZenranixVersion { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public ImageSource Thumbnail { get; set; }
		public ImageSource Screenshot { get; set; }
	}

	/// <summary>
	/// One page button; Index is the zero-based page number that SetActivePagerItem compares
	/// against.
	/// </summary>
	internal class PagerItem : ViewModel
	{
		private bool _isActive;

		public PagerItem(int index)
		{
			Index = index;
		}

		public int Index { get; }

		public bool IsActive
		{
			get { return _isActive; }
			set { SetField(ref _isActive, value); }
		}
	}
}
