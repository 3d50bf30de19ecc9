/*
 * Gives a modal properties spec its defaults: no title, commits always allowed, focus requests
 * ignored and a maximum form height of 0.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common.Editors;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;

namespace Zenranix.Modeler.Common.Editors
{
	public abstract class DefaultModalPropertiesSpec: DefaultControlSpec, IModalPropertiesSpec
	{
		public virtual string Title { get { return null; } }

		public virtual bool BeforeCommit()
		{
			return true;
		}

		public virtual void FocusElement(object obj)
		{
		}

		public int MaxFormHeight
		{
			get { return 0; }
		}
	}
}
