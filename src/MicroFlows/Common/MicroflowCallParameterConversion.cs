/*
 * One-time project conversion, identified by its Name, that visits every stored parameter mapping
 * in the project.
 */
#region 

using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

#endregion

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// Sets the MicroflowParameterIdentifier of each MicroflowCallParameterMapping to the called microflow
    /// </summary>
    internal class MicroflowCallParameterConversion : IOneTimeConversion
    {
        public string Name
        {
            get { return "MicroflowCallParameterConversion"; }
        }

        public void Convert(IProject project)
        {
            foreach (
                MicroflowCallParameterMapping pm in
                    project.GetAllStorageObjects<MicroflowCallParameterMapping>())
            {
                // Keeps the parameter name and takes the microflow from the container call's
                // MicroflowId. It calls MakeIdenticalTo on the existing identifier rather than
                // assigning a new one.
                pm.ParameterId.MakeIdenticalTo(new MicroflowParameterIdentifier(pm.Container.MicroflowId, pm.ParameterId.Name));
            }
        }
    }
}
