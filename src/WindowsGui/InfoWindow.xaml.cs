/*
 * Info window that shows the version, a larger background image on high DPI displays, and a row of
 * links from the view model. It can close only through ForceClose, which any mouse-up or key-down
 * calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Zenranix;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
  public partial class InfoWindow : Window
  {
    private const string SPLASH_IMAGE_URL_2X = "pack://application:,,,/Modeler;component/Resources/InfoWindow/InfoWindowBackground@2x.png";

    private bool forceClose;

    internal InfoWindow(IInfoWindowViewModel viewModel)
    {
      InitializeComponent();

      VersionText.Text = $"Version {viewModel.Version}";
      CopyrightText.Text = $"Copyright © 2005-{DateTime.Now.Year} Zenranix";

      // The 2x background replaces the default only when DpiUtil.DpiAware(1) returns 2 or more.
      if (DpiUtil.DpiAware(1) >= 2)
        BackgroundImage.Source = ImageConversions.FromUrl(SPLASH_IMAGE_URL_2X);

      LinkText.Inlines.Clear();
      // Entries are separated by a bar. An entry with a null action appears as plain text, and the
      // others become hyperlinks that run their action when clicked.
      foreach (var link in viewModel.GetLinks())
      {
        if (LinkText.Inlines.Any())
          LinkText.Inlines.Add(" | ");

        if (link.Value == null)
        {
          LinkText.Inlines.Add(link.Key);
          continue;
        }

        var hyperlink = new Hyperlink();
        hyperlink.Inlines.Add(link.Key);
        hyperlink.Click += (s, e) => link.Value.Invoke();
        LinkText.Inlines.Add(hyperlink);
      }
    }

    private void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
      ForceClose();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      ForceClose();
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Cancels any close that ForceClose did not start.
      e.Cancel = !this.forceClose;
    }

    internal void ForceClose()
    {
      this.forceClose = true;
      this.Close();
    }
  }
}
