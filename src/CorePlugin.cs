/*
 * A MEF-exported core plugin that, on Init, registers the global microflow variables currentUser
 * and latestError.
 */
using System;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler {
	[Export(typeof(IPlugin))]
	public class CorePlugin : PluginBase<CorePlugin> {
		public override void Init() {
			base.Init();

			// Each entry is a factory, so the Variable is built from whatever argument the
			// registry passes in as p.
			PluginBase<GlobalVariableRegistry>.Instance.Add(p => new Variable(null, "currentUser", DataType.Object(SystemModule.UserId, p), true));
			PluginBase<GlobalVariableRegistry>.Instance.Add(p => new Variable(null, "latestError", DataType.Object(SystemModule.ErrorId, p), false));
		}
	}
}
