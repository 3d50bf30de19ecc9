/*
 * Models a scheduled event that names a microflow to run, with a start time, time zone, repeat
 * interval and enabled flag, plus an identifier type built from module and name. Each setting sits
 * in an undo-aware field, and every setter wraps its change in an undo manager call.
 * Model-property attributes tag each value with a retention type. Check validates the linked
 * microflow, and CollectUsages reports it as a reference.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.ScheduledEvents
{
    [UINameAttribute("Scheduled event")]
    public class ScheduledEventIdentifier : NamedDocumentIdentifier<ScheduledEventIdentifier, ScheduledEvent>
    {
        public ScheduledEventIdentifier(ModuleIdentifier moduleIdentifier, string name) : base(moduleIdentifier, name)
        {
        }
    }
    /// <summary>
    /// Fields are created in the public constructor, so the protected one must chain to it to avoid
    /// null fields.
    /// </summary>
    [ModelClass("ScheduledEvents", "ScheduledEvent")]
    public class ScheduledEvent : NamedDocument
    {
        private readonly UndoAware<DateTime> _startDateTime;
        private readonly UndoAware<TimeZoneEnum> _timeZone;
        private readonly UndoAware<int> _interval;
        private readonly UndoAware<IntervalType> _intervalType;
        private readonly UndoAware<MicroflowIdentifier> _microFlowId;
        private readonly UndoAware<bool> _enabled;

        public ScheduledEvent(FolderBase container, string name)
            : base(container, name)
        {
            // Defaults: start at the current local time, UTC zone, interval 0 with Minute units,
            // no microflow, disabled; interval 0 makes RepeatsAsString empty.
            _startDateTime = new UndoAware<DateTime>(this, DateTime.Now);
            _timeZone = new UndoAware<TimeZoneEnum>(this, TimeZoneEnum.UTC);
            _interval = new UndoAware<int>(this, 0);
            _intervalType = new UndoAware<IntervalType>(this, IntervalType.Minute);
            _microFlowId = new UndoAware<MicroflowIdentifier>(this, null);
            _enabled = new UndoAware<bool>(this, false);
        }

        /// <summary>
        /// Passes an empty name through to the public constructor so that all undo-aware fields
        /// still get their defaults.
        /// </summary>
        [UsedImplicitly]
        protected ScheduledEvent(FolderBase container)
            : this(container, "")
        {
        }

        public override bool UsedImplicitly
        {
            get { return true; }
        }

        public string StartDateTimeAsString
        {
            // Combines the culture-formatted DateTime with the zone's enum name, giving text like
            // "<date time> (UTC)".
            get { return "" + StartDateTime + " (" + TimeZone + ")"; }
        }

        [ModelProperty("StartDateTime", RetentionType.Model)]
        public DateTime StartDateTime
        {
            get { return _startDateTime.Value; }
            set
            {
                UndoManager.PropDo(this, "start date/time", delegate { _startDateTime.Value = value; });
            }
        }

        [ModelProperty("TimeZone", RetentionType.Model)]
        public TimeZoneEnum TimeZone
        {
            get { return _timeZone.Value; }
            set { UndoManager.PropDo(this, "time zone", delegate { _timeZone.Value = value; }); }
        }

        /// <summary>
        /// Interval multiplier, defined in the associated IntervalType enum.
        /// </summary>
        [ModelProperty("Interval", RetentionType.Model)]
        public int Interval
        {
            get { return _interval.Value; }
            set
            {
                UndoManager.PropDo(this, "interval", delegate { _interval.Value = value; });
            }
        }

        public string RepeatsAsString
        {
            // Example: Interval 3 with Minute gives "Every 3 minutes", 1 gives "Every 1 minute",
            // and 0 gives an empty string; a negative value gets no plural "s".
            get { return Interval == 0 ? "" : "Every " + Interval + " " +  IntervalType.ToString().ToLowerInvariant() + ((Interval > 1) ? "s" : ""); }
        }

        [ModelProperty("IntervalType", RetentionType.Model)]
        public IntervalType IntervalType
        {
            get
            {
                return _intervalType.Value;
            }
            set
            {
                UndoManager.PropDo(this, "interval type", delegate { _intervalType.Value = value; });
            }
        }

        public IMicroflow Microflow
        {
            // Resolves the stored identifier against this document each time it is read, so it
            // reflects the current model.
            get { return IdentifierUtil.ApplyResolve<IMicroflow>(MicroflowId, this); }
        }

        /// <summary>
        /// Sets the microflow to execute.
        /// </summary>
        [ModelProperty("Microflow", RetentionType.Model)]
        public MicroflowIdentifier MicroflowId
        {
            get { return _microFlowId.Value; }
            set { UndoManager.PropDo(this, "action", delegate { _microFlowId.Value = value; }); }
        }

        /// <summary>
        /// Whether this event is executed by the runtime.
        /// </summary>
        [ModelProperty("Enabled", RetentionType.Sprintr)]
        public bool Enabled
        {
            get { return _enabled.Value; }
            // Unlike the other setters, this one goes through UndoManager.Do rather than PropDo.
            set { UndoManager.Do(this, "enabled/disabled scheduled event", delegate { _enabled.Value = value; }); }
        }

        [ModelProperty("Documentation", RetentionType.Runtime)]
        protected string RuntimeDocumentation
        {
            get { return Documentation; }
        }

        public override void CollectUsages(Usages usages)
        {
            // Registers the linked microflow as used by this event, with an empty description.
            usages.AddUsage(this, MicroflowId, "");
        }

        public override void Check(Problems problems)
        {
            base.Check(problems);
            // With no microflow set, only the missing-microflow error is added and the signature
            // and entity-access checks are skipped.
            if (MicroflowId == null)
            {
                problems.AddError("No microflow specified.").At(this);
            }
            else
            {
                IMicroflow microflow = IdentifierUtil.Resolve<IMicroflow>(MicroflowId, this);
                // The microflow is checked against an empty parameter list, with DataType.Unknown
                // passed as the return type.
                var result2 = MicroflowUtil.CheckSignature(microflow, new List<DataType>(), DataType.Unknown);
                if (result2.Failed)
                {
                    // The error is attached both to this event's Microflow property and to the
                    // microflow itself, so it can be reached from either.
                    problems.AddError(result2).AtProperty(this, "Microflow").At(microflow);
                }

                // A second error is added when the linked microflow applies entity access, also
                // tied to the Microflow property.
                if(microflow.ApplyEntityAccess)
                    problems.AddError("The microflow of the scheduled event should not apply entity access.").AtProperty(this, "Microflow").At(microflow);
            }
        }

        /// <summary>
        /// Returns name of the help page
        /// </summary>
        /// <returns>name of page</returns>
        public override string GetHelpPageName()
        {
            // Name of the help page shown for scheduled events.
            return "Scheduled+Events";
        }
    }
}
