/*
 * Provides the base user control for editors shown in a modal dialog. It keeps the document being
 * edited and decides once, at construction, whether that document may be changed. It also exposes
 * virtual hooks that the hosting form queries: height, vertical resize, maximum form height,
 * validation before OK, focus, the shown notification and the title. Subclasses call
 * RaisePreferredHeightChanged when the height they want changes, so the host can resize. Save
 * hands the document to StorageUI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public class ModalEditorControl : UserControl
	{
        private readonly IDocument document;

		private System.ComponentModel.IContainer components;

		internal bool Editable { get; private set; }

		protected ModalEditorControl(IDocument document)
		{
			InitializeComponent();

			this.document = document;
            // A document without a module always counts as editable; otherwise the module's
            // IsEditable decides. The value is fixed here and is not read again later.
            Editable = document.GetModule() == null || document.GetModule().IsEditable;
		}

		[Obsolete("Designer-only constructor. Please use the constructor with a Document parameter instead.", true)]
		protected ModalEditorControl()
		{
			InitializeComponent();
		}

		public virtual bool AllowVerticalResize
		{
			get { return true; }
		}

		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Occurs when the PreferredHeight property of the PropertiesControl changes.")]
        public event Action PreferredHeightChanged;

		protected void RaisePreferredHeightChanged()
		{
            // Checks for subscribers before invoking, because raising an event with no handlers
            // would dereference null.
            if(PreferredHeightChanged != null)
            {
                PreferredHeightChanged();    
            }
		}

		protected internal virtual int PreferredHeight
		{
			get { return Height; }
		}

        protected internal virtual int MaxFormHeight
        {
            // Zero means nothing extra to reserve, because the host centres itself on the larger
            // of its own height and this value.
            get { return 0; }
        }

		internal IDocument Document
		{
			get { return document; }
		}

		public virtual bool BeforeOK()
		{
			return true;
		}

		internal void Save()
		{
			StorageUI.Save(document);
		}

		public virtual void FocusElement(object obj) { }

		internal virtual void Shown() { }

		internal virtual string FormTitle
		{
			// Title-cases the type-and-name text of the document; subclasses may override it with
			// their own title.
			get { return StringUtil.TitleCase(Description.TypeAndName(Document, false, true)); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ModalEditorControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ModalEditorControl";
			this.Size = new Size(292, 266);
			this.ResumeLayout(false);
		}
	}
}
