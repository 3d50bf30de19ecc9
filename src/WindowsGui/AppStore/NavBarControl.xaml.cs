using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.Properties;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class NavBarControl : UserControl
    {
        /// <summary>
        /// Text of the last search that was raised; on focus loss the box keeps its text only while
        /// it still equals this value, otherwise "Search" is restored.
        /// </summary>
        private string committed = "";

        public event Action HomeClicked;
        public event Action BackClicked;
        public event Action ForwardClicked;
        /// <summary>
        /// Raised on every change of the privacy selection, including the programmatic ones from
        /// the constructor and UpdatePrivacyCombobox.
        /// </summary>
        public event Action<PrivacyType> ComboboxClicked;
        /// <summary>
        /// Carries the search text and the privacy type selected at the moment of the search.
        /// </summary>
        public event Action<string, PrivacyType> SearchClicked;
        /// <summary>
        /// Initializes the navigationbar and content
        /// </summary>
        public NavBarControl()
        {
            InitializeComponent();

            // The items are ItemWrapper instances, so every handler casts SelectedValue back to
            // ItemWrapper and its Value to PrivacyType; adding items of another type would break
            // those casts.
            cmbPrivacyType.Items.Add(new ItemWrapper(PrivacyType.PublicAndPrivateApps, EnumUtil.GetCaption));
            cmbPrivacyType.Items.Add(new ItemWrapper(PrivacyType.PublicApps, EnumUtil.GetCaption));
            cmbPrivacyType.Items.Add(new ItemWrapper(PrivacyType.PrivateApps, EnumUtil.GetCaption));
            // Setting the index here already fires SelectionChanged, but no ComboboxClicked
            // handler can be attached yet, so nothing is raised.
            cmbPrivacyType.SelectedIndex = 0;
            // Placeholder text; TxtSearch_OnGotKeyboardFocus and TxtSearch_OnLostFocus compare
            // against this exact string, so all three must stay in step.
            txtSearch.Text = "Search";
        }
        /// <summary>
        /// Greys out and disables Back and Forward independently, then syncs the privacy combobox.
        /// </summary>
        public void UpdateToolbar(bool backEnabled, bool forwardEnabled, PrivacyType privacyType, bool updatePrivacyType, bool privacyTypeEnabled)
        {
            imgBack.Foreground = backEnabled ? Brushes.White : Brushes.DimGray;
            imgBack.IsEnabled = backEnabled;

            imgForward.Foreground = forwardEnabled ? Brushes.White : Brushes.DimGray;
            imgForward.IsEnabled = forwardEnabled;

            UpdatePrivacyCombobox(privacyType, updatePrivacyType, privacyTypeEnabled);
        }
        public void UpdatePrivacyCombobox(PrivacyType privacyType, bool updatePrivacyType, bool privacyTypeEnabled)
        {
            cmbPrivacyType.IsEnabled = privacyTypeEnabled;
            // The selection is only changed when it differs, so a refresh with the current type
            // does not raise ComboboxClicked again.
            if (updatePrivacyType && (PrivacyType) ((ItemWrapper) cmbPrivacyType.SelectedValue).Value != privacyType)
            {
                // If no item matches, FirstOrDefault yields null and the next cast of
                // SelectedValue to ItemWrapper would yield null, failing on .Value.
                cmbPrivacyType.SelectedValue = cmbPrivacyType.Items.Cast<ItemWrapper>()
                    .FirstOrDefault(i => (PrivacyType) i.Value == privacyType);
            }
        }
        /// <summary>
        /// Selects all text in the search textbox when it receives focus
        /// </summary>
        private void TxtSearch_OnGotFocus(object sender, RoutedEventArgs e)
        {
            txtSearch.SelectAll();
        }
        /// <summary>
        /// Fires the search query to the app store client.
        /// </summary>
        private void RaiseSearchClicked()
        {
            // Text is selected before the check, so it is highlighted even when no search is
            // raised.
            txtSearch.SelectAll();
            // An empty box raises nothing; the placeholder "Search" is not excluded and would be
            // searched for as entered.
            if (SearchClicked != null && !string.IsNullOrEmpty(txtSearch.Text))
            { 
                // Stored before raising so a handler that moves focus away sees the searched text
                // kept.
                committed = txtSearch.Text;
                SearchClicked(txtSearch.Text, (PrivacyType)((ItemWrapper)cmbPrivacyType.SelectedValue).Value);
            }
        }
        private void RaiseComboboxClicked()
        {
            txtSearch.SelectAll();
            if (ComboboxClicked != null)
            {
                ComboboxClicked((PrivacyType) ((ItemWrapper) cmbPrivacyType.SelectedValue).Value);
            }
        }
  

        /// <summary>
        /// Handles the click event of the home button and raises the HomeClicked event
        /// </summary>
        private void imgHome_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (HomeClicked != null)
            {
                HomeClicked();
            }

            // Marks the mouse event handled so it does not bubble on to parent elements.
            routedEventArgs.Handled = true;
        }

        /// <summary>
        /// Handles the click event of the back button and navigates back in the appstore navigation history.
        /// </summary>
        private void imgBack_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (BackClicked != null)
            {
                BackClicked();
            }

            routedEventArgs.Handled = true;
        }

        /// <summary>
        /// Handles the click event of the forward button and navigates forward in the appstore navigation history.
        /// </summary>
        private void imgForward_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (ForwardClicked != null)
            {
                ForwardClicked();
            }

            routedEventArgs.Handled = true;
        }

        /// <summary>
        /// Handles the click event of the search button and raises the search for the entered text
        /// </summary>
        private void imgSearch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseSearchClicked();
            e.Handled = true;
        }

        /// <summary>
        /// Handles the key down event of the search textbox and raises the search for the entered text when Return is pressed
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RaiseSearchClicked();
                e.Handled = true;
            }
        }


        /// <summary>
        /// Handles the SelectionChanged event of the cmbPrivacyType control and raises the ComboboxClicked event
        /// </summary>
        private void CmbPrivacyType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaiseComboboxClicked();
            e.Handled = true;
        }
       /// <summary>
        /// When the focus leaves the search textbox the default search text comes back unless the text was searched for
        /// </summary>
        private void TxtSearch_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // The empty check is covered by the second test unless committed is empty too; any
            // text that was not searched for is discarded.
            if (txtSearch.Text == "" || txtSearch.Text != committed)
            {
                txtSearch.Text = "Search";
            }
        }

        /// <summary>
        /// When going into the search textbox, remove the default text
        /// </summary>
        private void TxtSearch_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only the exact placeholder is cleared, so a previously searched text stays for
            // editing.
            if (txtSearch.Text == "Search")
            {
                txtSearch.Text = "";
            }
        }
    }
}
