/*
 * Base for dockable panels that react to modeler project and document events through overridable
 * hooks. Init stores the container and subscribes to project-changed, project-closed and
 * active-document events on the shared ModelerCore and ModelerGui instances. Each project reported
 * as changed then has its structure and content events routed to hooks, and those per-project
 * subscriptions are removed when it closes. Subclasses override the empty virtual hooks rather
 * than subscribing to these events themselves.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.DockControls
{
    public class ModelerDockControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        protected ModelerDockControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until Init has been called.
        /// </summary>
        protected IDockControlContainer DockControlContainer { get; private set; }
        
        /// <summary>
        /// Each call adds the handlers again, so calling Init twice makes every hook run twice per
        /// event.
        /// </summary>
        public virtual void Init(IDockControlContainer container)
        {
            this.DockControlContainer = container;
            ModelerCore.Instance.ProjectChanged += this.ProjectManagement_ProjectChanged;
            ModelerGui.Instance.ProjectClosed += this.ProjectManagement_ProjectClosed;
            ModelerGui.Instance.ActiveDocumentChanged += this.ActivatedDocument;
        }
      
        /// <summary>
        /// Lets the owning container pass cancellable close arguments to the subclass hook; setting
        /// Cancel there is how a panel can object to closing.
        /// </summary>
        public void RaiseDockClosing(System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            this.DockClosing(cancelEventArgs);
        }
     
        private void ProjectManagement_ProjectChanged(IProject project)
        {
            project.StructureChanged += this.ProjectStructureChanged;
            project.DocumentContentsChanged += this.DocumentContentsChanged;
            this.ProjectOpened(project);
        }

        private void ProjectManagement_ProjectClosed(IProject project, bool modelerIsClosing)
        {
            project.StructureChanged -= this.ProjectStructureChanged;
            project.DocumentContentsChanged -= this.DocumentContentsChanged;
            // When the whole modeler is shutting down, the project events are still detached, but
            // the ProjectClosed hook is skipped.
            if (!modelerIsClosing)
                this.ProjectClosed(project);
        }

        protected virtual void ProjectOpened(IProject project)
        {
        }

        protected virtual void ActivatedDocument(IDocument activeDocument)
        {
        }

        protected virtual void ProjectStructureChanged()
        {
        }

        protected virtual void DocumentContentsChanged(IDocument document)
        {
        }

        protected virtual void ProjectClosed(IProject project)
        {
        }

        protected virtual void DockClosing(System.ComponentModel.CancelEventArgs eventArgs)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
