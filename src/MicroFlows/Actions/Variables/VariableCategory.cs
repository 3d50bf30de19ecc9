/*
 * MEF-exported action category; its NAME constant is the value that action types such as
 * CreateVariableActionType return as their Category, which links them to this entry. Weight is
 * fixed at 3.0 and Flexible at false.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables
{
    [Export(typeof(IMicroflowActionCategory))]
    class VariableCategory : IMicroflowActionCategory
    {
        private static readonly Image icon = Resources.Parameter;

        public const string NAME = "Variable activities";

        public float Weight
        {
            get { return 3.0f; }
        }

        public string Name
        {
            get { return NAME; }
        }

        public Image Icon
        {
            get { return icon; }
        }

        public bool Flexible
        {
            get { return false; }
        }
    }
}
