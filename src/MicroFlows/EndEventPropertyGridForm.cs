/*
 * Property-grid form for an end event with one Behavior group. That group holds an expression
 * editor for the return value, bound through a pointer over the event's ReturnValue. The editor
 * gets the event's expression context through a callback. Reading Title throws
 * NotSupportedException.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    class EndEventPropertyGridForm : DefaultFormSpec
    {
        private readonly EndEvent endEvent;

        public EndEventPropertyGridForm(EndEvent endEvent)
        {
            this.endEvent = endEvent;
        }

        public override string Title
        {
            get { throw new NotSupportedException(); }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var behaviorGroup = grp.AddGroupBox("Behavior");
            behaviorGroup.AddExpressionEditor("Return value", PointerUtil.New(() => endEvent.ReturnValue, v => endEvent.ReturnValue = v),
                () => endEvent.GetMicroFlowExpressionContext());
        }
    }
}
