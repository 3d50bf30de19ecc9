/*
 * MEF-exported factory that registers the "Create variable" action under the Variable activities
 * category, allows it in rules, and creates a fresh CreateVariableAction for a given activity.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions
{
    [Export(typeof(IMicroflowActionType))]
    class CreateVariableActionType : IMicroflowActionType
    {
        /// <summary>
        /// The icon resource is loaded once and shared by every use of this type.
        /// </summary>
        private static readonly Image icon = Resources.Variable_create;

        public MicroflowAction Create(ActionActivity container)
        {
            return new CreateVariableAction(container);
        }

        public string Name
        {
            get { return "Create variable"; }
        }

        public Image Icon
        {
            get { return icon; }
        }

        public string Category
        {
            get { return VariableCategory.NAME; }
        }

        public bool AllowedInRules
        {
            get { return true; }
        }
    }
}
