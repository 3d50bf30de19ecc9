/*
 * Lets an object register its tasks with a TaskRegistry for a tabbed editor at a given point.
 */
using System.Drawing;

namespace Zenranix.Modeler.Common.Tasks
{
	public interface IHasTasks
	{
		void RegisterTasks(TaskRegistry registry, TabbedEditorControl tabbedEditor, Point location);
	}
}
