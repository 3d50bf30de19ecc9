/*
 * Wraps a project passed in at construction and keeps it in a private field.
 */
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Main
{
	internal class Conversion
	{
		private Project project;

		internal Conversion(Project project)
		{
			this.project = project;
		}
	}
}
