/*
 * Builds the property form for an action activity from two groups of controls. The Action group
 * has a selector that either picks a new microflow action or edits the current one. The Common
 * group binds the caption, the auto-caption flag and the background colour to the activity through
 * getter and setter pairs. Reading Title throws NotSupportedException, so any caller that shows
 * this form must not ask for its title.
 */
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using System;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows
{
    class ActionActivityForm : DefaultFormSpec
    {
        private readonly ActionActivity activity;

        public ActionActivityForm(ActionActivity activity)
        {
            this.activity = activity;
        }

        public override string Title
        {
            get { throw new NotSupportedException(); }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            GroupBoxSpec actionGroup = grp.AddGroupBox("Action");
            actionGroup.AddSelector("Action", SelectAction)
                .Get(() => activity.Action)
                .Set(v => activity.Action = v);

            GroupBoxSpec commonGroup = grp.AddGroupBox("Common");
            commonGroup.AddTextBox("Caption")
                .Get(() => activity.Caption)
                .Set(v => activity.Caption = v)
                .SetEditorType(typeof(Utility.StringEditor))
                .MakeDefaultProperty();
            
            // Defaults to true, so a new activity takes a generated caption unless the user turns
            // it off.
            commonGroup.AddRadioButtonsBool("Auto-generate caption")
                .Get(() => activity.AutoGenerateCaption)
                .Set(v => activity.AutoGenerateCaption = v)
                .DefaultValue(true);

            commonGroup.AddComboBoxEnum<ActionActivityColor>("Background color")
                .Get(() => activity.BackgroundColor)
                .Set(v => activity.BackgroundColor = v)
                .DefaultValue(ActionActivityColor.Default);
        }

        /// <summary>
        /// Selector callback that works in two ways. With no current action, it asks the activity
        /// to pick one, opens the editor on that choice and returns it so the selector can store
        /// it. With an existing action, it edits that action and returns an empty Option instead of
        /// a new selection.
        /// </summary>
        private Option<MicroflowAction> SelectAction(MicroflowAction action)
        {
            if (action == null)
            {
                Option<MicroflowAction> result = activity.SelectMicroflowAction();
                // HasValue alone is not enough, because a chosen value can still be null and Edit
                // must not be called on it.
                if (result.HasValue && result.Value != null)
                {
                    result.Value.Edit();
                }
                return result;
            }

            action.Edit();
            return default(Option<MicroflowAction>);
        }
    }
}
