/*
 * Defines the visible "teamserver" command-line option; CommandLineHandler reads its value as a
 * Team Server project ID.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WindowsGui.CommandLine
{
	[Service]
	internal class TeamServerOption : IOptionDefinition
	{
		public string Name => "teamserver";

		public string Description => "Open a project from the Team Server.";

		public bool TakesValue => true;

		public bool IsHidden => false;
	}
}
