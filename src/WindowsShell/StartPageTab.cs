using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TD.SandDock;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The start page document tab: starts a new project, opens one, or reopens a recent project
    /// through the shell's container.
    /// </summary>
    public class StartPageTab : TabbedDocument
    {
        readonly FlowLayoutPanel recentProjectsPanel = new FlowLayoutPanel();

        public StartPageTab()
        {
            Text = "Start Page";
            TabImage = Resources.startpage;
        }

        /// <summary>
        /// Builds the page: the project actions on the left, the recent projects below them.
        /// </summary>
        public void Init()
        {
            var page = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Padding = new Padding(24),
                BackgroundImage = Resources.StartpageBackground,
                BackgroundImageLayout = ImageLayout.Stretch
            };
            page.Controls.Add(CreateHeader("Start"));
            page.Controls.Add(CreateLink("New Project...", () => WindowsModeler.Container.NewProject()));
            page.Controls.Add(CreateLink("Open Project...", () => WindowsModeler.Container.OpenProject()));
            page.Controls.Add(CreateHeader("Recent Projects"));

            recentProjectsPanel.FlowDirection = FlowDirection.TopDown;
            recentProjectsPanel.WrapContents = false;
            recentProjectsPanel.AutoSize = true;
            recentProjectsPanel.BackColor = Color.Transparent;
            page.Controls.Add(recentProjectsPanel);

            Controls.Add(page);
            UpdateRecentProjects();
        }

        /// <summary>
        /// One link per recent project, named after its file, in the settings' order.
        /// </summary>
        public void UpdateRecentProjects()
        {
            recentProjectsPanel.Controls.Clear();
            foreach (var projectFilePath in WindowsModeler.Container.GetRecentProjects())
            {
                var path = projectFilePath;
                var link = CreateLink(Path.GetFileNameWithoutExtension(path), () => WindowsModeler.Container.OpenRecentProject(path));
                new ToolTip().SetToolTip(link, path);
                recentProjectsPanel.Controls.Add(link);
            }
        }

        /// <summary>
        /// The start page shows no news feed: the files name no feed address.
        /// </summary>
        public void UpdateFeeds()
        {
        }

        internal static Label CreateHeader(string text)
        {
            return new Label
            {
                Text = text,
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = new Font(SystemFonts.DefaultFont.FontFamily, 14f, FontStyle.Bold),
                Margin = new Padding(0, 12, 0, 6)
            };
        }

        internal static LinkLabel CreateLink(string text, System.Action action)
        {
            var link = new LinkLabel { Text = text, AutoSize = true, BackColor = Color.Transparent, Margin = new Padding(8, 2, 0, 2) };
            link.LinkClicked += (s, e) => action();
            return link;
        }
    }
}
