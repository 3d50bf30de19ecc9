/*
 * Handles module-type App Store items, exported through MEF, by passing the project and handler
 * info to ModulePackageImporter.ImportModule and returning its result.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.AppStoreIntegration;

namespace Zenranix.Modeler.Packages
{
	[Export(typeof(IAppStoreTypeHandler))]
	public class ModulePackageHandler : IAppStoreTypeHandler
	{
		public AppType HandledType
		{
			get { return AppType.Module; }
		}

		public bool Handle(IProject project, HandlerInfo info)
		{
			return ModulePackageImporter.ImportModule(project, info);
		}
	}
}
