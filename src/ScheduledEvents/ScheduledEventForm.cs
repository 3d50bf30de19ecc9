/*
 * Builds the properties dialog of a scheduled event in the groups Common, Execution and Timing.
 * Each control reads through its Get lambda and writes through its Set lambda. All controls except
 * Name write straight to the element. Name goes to a local copy that BeforeCommit applies through
 * Rename, so a rejected name stops the commit.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.ScheduledEvents
{
    public class ScheduledEventForm : OldDocumentObjectForm<ScheduledEvent>
    {
        /// <summary>
        /// Starts as the current name; edits land here and reach the element only in BeforeCommit.
        /// </summary>
        private string newName;

        public ScheduledEventForm(ScheduledEvent scheduledEvent)
            : base(scheduledEvent)
        {
            newName = scheduledEvent.Name;
        }

        public override void CollectControls(FormSpec form)
        {
            var commonGroup = form.AddGroupBox("Common");
            commonGroup.AddTextBox("Name")
                .Get(() => newName)
                .Set(v => newName = v);

            commonGroup.AddMultilineTextBox("Documentation", 5)
                .Get(() => Element.Documentation)
                .Set(v => Element.Documentation = v);

            var executionGroup = form.AddGroupBox("Execution");
            // The selector gets the element and SelectMicroflow for picking; the Set lambda stores
            // the chosen microflow's identifier in MicroflowId.
            executionGroup.AddIdentifierSelector(Element, "Microflow", SelectMicroflow)
                .Get(() => Element.MicroflowId)
                .Set(v => Element.MicroflowId = v);

            executionGroup.AddRadioButtonsBool("Enabled", "Yes", "No")
                .Get(() => Element.Enabled)
                .Set(v => Element.Enabled = v);

            var timingGroup = form.AddGroupBox("Timing");
            timingGroup.AddFormControl("Start date/time", new DateTimeEditController())
                .Get(() => Element.StartDateTime)
                .Set(v => Element.StartDateTime = v);

            timingGroup.AddRadioButtonsEnum<TimeZoneEnum>("Time zone")
                .Get(() => Element.TimeZone)
                .Set(v => Element.TimeZone = v);

            timingGroup.AddNumericUpDown("Interval")
                .Get(() => Element.Interval)
                .Set(v => Element.Interval = v);

            timingGroup.AddComboBoxEnum<IntervalType>("Interval type")
                .Get(() => Element.IntervalType)
                .Set(v => Element.IntervalType = v);
        }

        /// <summary>
        /// Passes this event and the currently chosen microflow to the shared picker, and returns
        /// its result unchanged.
        /// </summary>
        private Option<IMicroflow> SelectMicroflow(IMicroflow microflow)
        {
            return CommonSelectors.SelectMicroflow(Element, microflow);
        }

        public override bool BeforeCommit()
        {
            // A name that fails the check keeps the form from committing.
            return Element.Rename(ActionMode.CheckAndDo, newName);
        }
    }
}
