/*
 * Dock tab that hosts an ITabContent. It fills itself with the content's control and is disposed
 * when closed. It keeps its caption in step with the content's Title, asking the main form to
 * refresh all tab titles on each change.
 */
using Zenranix.Modeler;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Core.Gui
{
	class PluginTab : ModelerTab
	{
		public PluginTab(ITabContent content)
		{
			Content = content;

			Text = content.Title;
			CloseAction = TD.SandDock.DockControlCloseAction.Dispose;

			var control = content.CreateContentControl();
			control.Dock = System.Windows.Forms.DockStyle.Fill;
			Controls.Add(control);

			content.TitleChanged += () =>
			{
				Text = content.Title;
				ModelerGui.Instance.MainForm.UpdateTabTitles();
			};
		}

		public ITabContent Content { get; private set; }

	}
}
