using System.Windows.Forms;
using TD.SandDock;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The Get Started document tab: the first steps (a new project, an example app from the App
    /// Store) and whether the tab opens at the start.
    /// </summary>
    public class GetStartedTab : TabbedDocument
    {
        public GetStartedTab()
        {
            Text = "Get Started";
            TabImage = Resources.help;
        }

        public void Init()
        {
            var page = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Padding = new Padding(24)
            };
            page.Controls.Add(StartPageTab.CreateHeader("Get Started"));
            page.Controls.Add(StartPageTab.CreateLink("Create a new app", () => WindowsModeler.Container.NewProject()));
            page.Controls.Add(StartPageTab.CreateLink("Open an existing app", () => WindowsModeler.Container.OpenProject()));
            page.Controls.Add(StartPageTab.CreateLink("Find example apps in the App Store", () => WindowsModeler.Container.ShowAppStore(PrivacyType.Public)));

            var showAtStart = new CheckBox { Text = "Show this page at start", AutoSize = true, Checked = WindowsModeler.Container.ShowGetStarted };
            showAtStart.CheckedChanged += (s, e) => WindowsModeler.Container.ShowGetStarted = showAtStart.Checked;
            page.Controls.Add(showAtStart);

            Controls.Add(page);
        }

        /// <summary>
        /// The tab shows no news feed: the files name no feed address.
        /// </summary>
        public void UpdateFeeds()
        {
        }
    }
}
