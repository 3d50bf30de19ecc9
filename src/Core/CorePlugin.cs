/*
 * Plugin that runs the base initialization and then registers two global microflow variables as
 * factories over p. The variables are currentUser, object-typed on SystemModule.UserId, and
 * latestError, object-typed on SystemModule.ErrorId.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Icons;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.TaskHub;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core
{
	[Export(typeof(IPlugin))]
	public class CorePlugin : PluginBase<CorePlugin>
	{
		public override void Init()
		{
			base.Init();

			// register global variables for microflows
			GlobalVariableRegistry.Instance.Add(p => new MicroFlows.Variable(null, "currentUser", DataType.Object(SystemModule.UserId, p), true));
			GlobalVariableRegistry.Instance.Add(p => new MicroFlows.Variable(null, "latestError", DataType.Object(SystemModule.ErrorId, p), false));
		}
	}
}
