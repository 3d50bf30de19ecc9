/*
 * Base user control for an editor tab that shows one object and keeps a Selection for it. It
 * subscribes to the open project's StructureChanged event on construction and rebuilds its
 * contents when the event fires. Closed must be called to remove that subscription. Subclasses are
 * expected to override TabTitle and RebuildContents, because the defaults only return a
 * placeholder or throw.
 */
using Zenranix.Modeler.Common.Editors;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public class TabbedControl : UserControl
    {
        private readonly object viewedObject;
        private readonly Selection selection;

        /// <summary>
        /// Reads ModelerGui.Instance.Project, so a project must be open when a tab is created.
        /// </summary>
        protected TabbedControl(object viewedObject)
        {
            this.viewedObject = viewedObject;
            this.selection = new Selection(viewedObject);
            ModelerGui.Instance.Project.StructureChanged += SafeProjectStructureChanged;
        }

        /// <summary>
        /// Marked obsolete with error set to true, so calling it from code fails to compile.
        /// </summary>
        [Obsolete("Designer-only constructor", true)]
        protected TabbedControl()
        { }

        public object ViewedObject
        {
            get { return viewedObject; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection
        {
            get { return selection; }
        }

        public virtual void Shown() { }

        public virtual void Closed()
        {
            ModelerGui.Instance.Project.StructureChanged -= SafeProjectStructureChanged;
        }

        /// <summary>
        /// Takes the second-to-last entry of the identifier chain: for identifiers A, B, C this
        /// gives "Name [B]". It throws when the chain has fewer than two entries.
        /// </summary>
        protected static string GetDocumentTabTitle(NamedDocument document)
        {
            return document.Name + " [" + document.Identifier.GetAllIdentifiers().Reverse().ElementAt(1) + "]";
        }

        public virtual string TabTitle
        {
            get { return "PLEASE OVERRIDE THE TabTitle PROPERTY!"; }
        }

        /// <summary>
        /// The structure-change handler calls this, so a subclass that does not override it throws
        /// on the first structure change.
        /// </summary>
        public virtual void RebuildContents()
        {
            throw new ApplicationException(
				"Please override the RebuildContents method in the " + this.GetType().Name + ".");
        }

        /// <summary>
        /// The event can still fire after disposal if Closed was never called, so disposed controls
        /// skip the rebuild.
        /// </summary>
        private void SafeProjectStructureChanged()
        {
            if (!this.IsDisposed)
            {
                HandleProjectStructureChanged();
            }
        }

		protected virtual void HandleProjectStructureChanged()
		{
			RebuildContents();
		}

        #region NeutralMode

        public virtual bool IsInNeutralMode
        {
            get { return true; }
        }
        #endregion

        public virtual void FocusElement(IDocumentObject obj)
        {
        }
    }
}
