/*
 * Records which server configuration is active when a snapshot is taken and later reports whether
 * a different configuration object has become active; Reset clears both the record and the flag.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
	internal class ConfigurationSnapshot : IConfigurationSnapshot
	{
		private IServerConfiguration activeConfiguration;

		public bool TakeSnapshot(IProject project, IProgressInfo progressInfo = null)
		{
			activeConfiguration = project.Settings.ActiveConfiguration;
			return true;
		}

		public void Reset()
		{
			activeConfiguration = null;
			ConfigurationChanged = false;
		}

		public bool CalculateChanges(IProject project, IProgressInfo progressInfo = null)
		{
			// Without a snapshot, ConfigurationChanged keeps its previous value.
			if (activeConfiguration == null)
			{
				return false;
			}

			ConfigurationChanged = (activeConfiguration != project.Settings.ActiveConfiguration);
			return true;
		}

		public bool ConfigurationChanged { get; private set; }
	}
}
