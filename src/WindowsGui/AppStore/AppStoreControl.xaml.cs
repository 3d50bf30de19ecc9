/*
 * Hosts the App Store pages, with a navigation bar and a banner that stay in place. An
 * AppStoreGuiManager, created by Init, decides which page control to show and raises Navigate each
 * time. The Navigate handler swaps that page into the content grid and refreshes the toolbar's
 * back/forward and privacy state. Nav bar clicks and the public Open methods are passed on to the
 * manager, so Init must run before any of them.
 */
using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.WindowsGui.AppStore.States;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class AppStoreControl : UserControl
	{
		/// <summary>
		/// Set by Init; the forwarding methods and the Navigate handler all use it.
		/// </summary>
		private AppStoreGuiManager guiManager;

		public AppStoreControl()
		{
			InitializeComponent();
		}

		public void Init(IAppStoreAppImporter appStoreAppImporter)
		{
			guiManager = new AppStoreGuiManager(appStoreAppImporter);
			guiManager.Navigate += guiManager_Navigate;
		}

		private void guiManager_Navigate(UserControl userControl, PrivacyType privacyType, bool updatePrivacyType, bool enablePrivacyType)
		{
			// Clearing first keeps only one page in the grid at a time.
			grdContents.Children.Clear();
			grdContents.Children.Add(userControl);
			userControl.HorizontalAlignment = HorizontalAlignment.Stretch;
			userControl.VerticalAlignment = VerticalAlignment.Stretch;

			navBar.UpdateToolbar(guiManager.AllowNavigateBack, guiManager.AllowNavigateForward, privacyType, updatePrivacyType, enablePrivacyType);
		}

		public void OpenSubCategory(MxSubcategory subCategory)
		{
			guiManager.OpenSubCategory(subCategory);
		}

		public void OpenApp(string appId)
		{
			guiManager.OpenApp(appId);
		}

		public void OpenZenranixSsoModule()
		{
			guiManager.OpenZenranixSsoModule();
		}

		#region NavBarControl events handlers

		private void navBar_HomeClicked()
		{
			guiManager.NavigateHome();
		}

		private void navBar_BackClicked()
		{
			guiManager.NavigateBack();
		}

		private void navBar_ForwardClicked()
		{
			guiManager.NavigateForward();
		}

		private void navBar_SearchClicked(string searchText, PrivacyType privacyType)
		{
			guiManager.EnterState(new SearchResultsState(guiManager, searchText, privacyType));
		}

		private void navBar_ComboboxClicked(PrivacyType privacyType)
		{
			SetPrivacyType(privacyType);
		}

		/// <summary>
		/// Updates the nav bar combobox, the manager and the banner in turn, so all three show the
		/// same privacy type.
		/// </summary>
		public void SetPrivacyType(PrivacyType privacyType)
		{
			navBar.UpdatePrivacyCombobox(privacyType, true, true);
			guiManager.ApplyPrivacyType(privacyType);
			banner.ApplyPrivacyType(privacyType);
		}

		#endregion

	}
}
