/*
 * Defines the hidden, value-less "enable-dev-mode" switch; DevSettingsProvider checks for it to
 * turn on developer mode.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WindowsGui.CommandLine
{
	[Service]
	internal class DevModeOption : IOptionDefinition
	{
		public string Name => "enable-dev-mode";

		public string Description => "Enable developer mode.";

		public bool TakesValue => false;

		public bool IsHidden => true;
	}
}
