using System.ComponentModel.Composition;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Projects.ConversionWizard
{    
    [Export(typeof(IPlugin))]
    public class ConversionPlugin : PluginBase<ConversionPlugin>
    {
        public override void HandleProjectOpened(IProject project)
        {
            var conversionState = project.Settings.ConversionState;

            // The wizard only starts automatically for the Start state; any other state opens the
            // project without it.
            if (conversionState == ConversionState.Start)
                ConversionWizardStarter.Start(project, conversionState, true);
        }
    }
}
