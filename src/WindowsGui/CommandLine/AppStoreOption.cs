/*
 * Defines the visible "appstore" command-line option; CommandLineHandler reads its value as an App
 * Store app ID.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WindowsGui.CommandLine
{
	[Service]
	internal class AppStoreOption : IOptionDefinition
	{
		public string Name => "appstore";

		public string Description => "Open a project from the App Store.";

		public bool TakesValue => true;

		public bool IsHidden => false;
	}
}
