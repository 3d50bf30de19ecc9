/*
 * Describes one error or warning found by a check, built fluently. The constructor sets severity
 * and message. The At methods, Details and AddTasks each add data and return the same object, so
 * calls chain. The error list uses the locations for its columns and Go to entries. It also
 * replays the stored task action into a fresh TaskRegistry whenever it builds a context menu.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Common
{
    public class Problem : IProblem
    {
        /// <summary>
        /// Registers nothing by default. AddTasks replaces this action instead of adding to it, so
        /// only the last one set is used.
        /// </summary>
        private Action<TaskRegistry> addTasks = r => {};
        private readonly List<Location> locations;

        public Problem (ProblemSeverity severity, string messageFormat, params object[] args)
        {
            Severity = severity;
            // Formatting happens only when arguments are given. A text such as "Use {x}" with no
            // arguments is kept as written instead of being passed to string.Format.
            Message = args.Length > 0 ? string.Format (messageFormat, args) : messageFormat;
            DetailsText = "";
            locations = new List<Location> ();
        }

        public ProblemSeverity Severity { get; private set; }
        public string Message { get; private set; }
        public string DetailsText { get; private set; }
        /// <summary>
        /// Callers get a read-only view; locations are added only through the At methods.
        /// </summary>
        public ReadOnlyList<Location> Locations { get { return locations.ReadOnly (); } }

        public IProblem AddTasks (Action<TaskRegistry> action)
        {
            this.addTasks = action;
            return this;
        }

        public IProblem At (Location location)
        {
            locations.Add (location);
            return this;
        }

        /// <summary>
        /// A null object is skipped, so callers can pass an optional object without checking it
        /// first.
        /// </summary>
        public IProblem At (IDocumentObject obj)
        {
            if (obj != null)
                locations.Add (new DocumentLocation (obj, ""));
            return this;
        }

        public IProblem At (IDocumentObject obj, string locationDetails)
        {
            if (obj != null)
                locations.Add (new DocumentLocation (obj, locationDetails));
            return this;
        }

        /// <summary>
        /// An empty property name gives empty details; otherwise "Name" becomes "Property 'Name'".
        /// </summary>
        public IProblem AtProperty (IDocumentObject obj, string propertyName)
        {
            if (obj != null)
                locations.Add (new DocumentLocation (obj, propertyName == "" ? "" : string.Format ("Property '{0}'", propertyName)));
            return this;
        }

        public IProblem AtMany<TObj> (IEnumerable<TObj> objs) where TObj : IDocumentObject
        {
            foreach (var x in objs)
                At (x);
            return this;
        }

        public IProblem AtLocations<TLocation> (IEnumerable<TLocation> locations) where TLocation : Location
        {
            foreach (var x in locations)
                At (x);
            return this;
        }

        public IProblem AtProject (IProject project)
        {
            locations.Add (new ProjectLocation (project));
            return this;
        }

        public IProblem AtModule (IModule module)
        {
            // A module is stored as a folder in a ProjectLocation.
            locations.Add (new ProjectLocation ((IFolder) module));
            return this;
        }

        public IProblem AtDocument (IDocument document)
        {
            locations.Add (new ProjectLocation (document));
            return this;
        }

        public IProblem Details (string detailsText)
        {
            DetailsText = detailsText;
            return this;
        }

        public void GetToolStripItems (List<System.Windows.Forms.ToolStripItem> items)
        {
            // A new registry on each call, so building the menu repeatedly does not pile up tasks.
            var registry = new TaskRegistry ();

            addTasks (registry);
            ContextMenuGenerator.GetToolStripItems (registry.OrderedCategories, items);
        }
    }
}
