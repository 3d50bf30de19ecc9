/*
 * Detaches the project's old main component, then copies that component's three microflow settings
 * onto the project settings and adds its modules to the project; projects without an old component
 * are left unchanged.
 */
using System.Linq;
using Zenranix.Modeler.Projects.OldComponents;
using Zenranix.Modeler.Settings;

namespace Zenranix.Modeler.Projects.Conversions
{
	class EliminateComponents : IOneTimeConversion
	{
		public string Name
		{
			get { return "EliminateComponents"; }
		}

		public void Convert(Project project)
		{
			var oldMainComponent = project.OldMainComponent;
			if (oldMainComponent == null)
				return;

			project.OldMainComponent = null;

			var settings = project.Settings;
			var componentSettings = oldMainComponent.ComponentSettings;
			settings.AfterStartupMicroflowId = componentSettings.AfterStartupMicroflowId;
			settings.BeforeShutdownMicroflowId = componentSettings.BeforeShutdownMicroflowId;
			settings.HealthCheckMicroflowId = componentSettings.HealthCheckMicroflowId;

			// Adding modules in ascending SortIndex keeps the component's stored module order in
			// the project.
			var modulesInOrder = oldMainComponent.Modules.OrderBy(m => m.SortIndex);
			foreach (var module in modulesInOrder) {
				project.UnsafeAddModule(module);
			}
		}
	}
}
