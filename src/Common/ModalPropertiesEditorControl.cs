/*
 * Presents a FormsControl built from an IModalPropertiesSpec as a modal editor. The first
 * constructor wraps a form object, an optional config and an optional title into such a spec
 * through an adapter. Preferred height, vertical resize, maximum form height, title, validation
 * and focus are all answered by the properties control or the spec. Height changes of the
 * properties control are passed on to the host through RaisePreferredHeightChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common.Editors;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;

namespace Zenranix.Modeler.Common
{
	public class ModalPropertiesEditorControl : ModalEditorControl
	{
		private readonly IModalPropertiesSpec spec;

		private System.ComponentModel.IContainer components;
		private FormsControl propertiesControl;

		/// <summary>
		/// A null config is replaced by a default FormsControlConfig before the adapter is built.
		/// </summary>
		public ModalPropertiesEditorControl(IDocument document, IFormObject formObj, string formTitle = null, FormsControlConfig config = null) : this(document, 
			new ToModalPropertiesSpecAdapter(formObj, config ?? new FormsControlConfig(), formTitle))
		{
		}

		public ModalPropertiesEditorControl(IDocument document, IModalPropertiesSpec spec) : base(document)
		{
			InitializeComponent();
			propertiesControl.Init(spec);
			propertiesControl.PreferredHeightChanged += propertiesControl_PreferredHeightChanged;
            // The 6 is the top padding above the properties control (Padding 6,6,6,0), so the
            // control is as tall as its content plus that margin.
            Height = propertiesControl.PreferredHeight + 6;
			this.spec = spec;
		}

		public Action ShownAction
		{
			// Can be set from outside but only read here; Shown invokes it, if set, when the
			// hosting dialog appears.
			private get;
			set;
		}

		internal override string FormTitle
		{
			// Falls back to the base type-and-name title when the spec gives none.
			get { return spec.Title ?? base.FormTitle; }
		}

		private void propertiesControl_PreferredHeightChanged()
		{
			RaisePreferredHeightChanged();
		}

		protected internal override int PreferredHeight
		{
			// Keeps the same 6-pixel top padding used for the initial height; for example, content
			// of 300 asks for 306.
			get { return propertiesControl.PreferredHeight + 6; }
		}

        protected internal override int MaxFormHeight
        {
            get { return spec.MaxFormHeight; }
        }

		public override bool AllowVerticalResize
		{
			get { return propertiesControl.IsResizable; }
		}

		internal override void Shown()
		{
			if(ShownAction != null)
			{
				ShownAction();
			}
		}

		public override bool BeforeOK()
		{
            // The && operator means spec.BeforeCommit runs only after the properties validate.
            return propertiesControl.ValidateProperties() && spec.BeforeCommit();
		}

		public override void FocusElement(object obj)
		{
			spec.FocusElement(obj);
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
			this.propertiesControl = new FormsControl();
			this.SuspendLayout();
			// 
			// propertiesControl
			// 
			this.propertiesControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.propertiesControl.Location = new Point(6, 6);
			this.propertiesControl.Name = "propertiesControl";
			this.propertiesControl.Size = new Size(578, 436);
			this.propertiesControl.TabIndex = 0;
			// 
			// ModalPropertiesEditorControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.propertiesControl);
			this.Name = "ModalPropertiesEditorControl";
			this.Padding = new Padding(6, 6, 6, 0);
			this.Size = new Size(590, 442);
			this.ResumeLayout(false);
		}
	}
}
