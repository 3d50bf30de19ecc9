/*
 * Makes scheduled events available as a document type through a MEF export. It supplies the
 * display name, icon, sort weight and category, and builds identifiers from a module's identifier
 * plus a name. Documents open in a modal properties editor wrapping ScheduledEventForm, and find
 * results get three columns after the base ones.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.ScheduledEvents
{
    /// <summary>
    /// The Export attribute lets MEF composition discover this class among the IDocumentType
    /// implementations.
    /// </summary>
    [Export(typeof(IDocumentType))]
    public class ScheduledEventDocumentType : NamedDocumentType<ScheduledEvent>
    {
        public override string Name
        {
            get { return "Scheduled event"; }
        }

        public override Image Icon
        {
            get { return Properties.Resources.scheduledevent; }
        }

        public override float Weight
        {
            get { return 8; }
        }

        public override string Category
        {
            get { return "Resources"; }
        }

        public override Identifier CreateIdentifier(IModule module, string name)
        {
            return new ScheduledEventIdentifier(module.Identifier, name);
        }

        public override bool EditNewDocument
        {
            // A new scheduled event opens its modal properties editor right away.
            get { return true; }
        }

        protected override Control CreateEditor(ScheduledEvent scheduledEvent)
        {
            return new ModalPropertiesEditorControl(scheduledEvent, new ScheduledEventForm(scheduledEvent), null, null);
        }

        public override bool HasModalEditor
        {
            get { return true; }
        }

        protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<ScheduledEvent> collector)
        {
            base.CollectFindDocumentColumns(collector);
            // Enabled shows as Yes or No; the other two columns use the event's own string forms.
            collector.Column("Start", s => s.StartDateTimeAsString)
                     .Column("Repeats", s => s.RepeatsAsString)
                     .Column("Enabled", s => s.Enabled ? "Yes" : "No");
        }
    }
}
