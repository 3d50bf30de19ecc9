/*
 * Shows a boolean property as a SecurityStatusControl, created by CreateEditControl and updated
 * with the property's current value through SetStatus.
 */
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Security
{
	public class SecurityStatusEditController : NormalEditController<bool>
	{
		private SecurityStatusControl statusControl;

		public SecurityStatusEditController(bool showLabel)
			: base(showLabel)
		{
		}
		public SecurityStatusEditController()
			: this(true)
		{
		}

		protected override Control CreateEditControl()
		{
			statusControl = new SecurityStatusControl();

			return statusControl;
		}

		/// <summary>
		/// Relies on CreateEditControl having run, since statusControl is set only there.
		/// </summary>
		protected override void UpdateEditControl()
		{
			var value = Property.GetValue();

			statusControl.SetStatus(value);
		}
	}
}
