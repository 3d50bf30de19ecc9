/*
 * Hosts a single FormsControl as the tab's content. Subclasses call Init with a spec, and rebuilds
 * are passed on to the FormsControl. Whenever the FormsControl's preferred height changes, the
 * control either stretches to fill the tab or keeps its preferred height.
 */
using Zenranix.Modeler.Common.Editors;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Common
{
    internal class UIFrameworkTabbedControl : TabbedControl
    {
        private readonly IDocumentObject viewedObject;

		private readonly FormsControl formsControl;
        protected UIFrameworkTabbedControl(IDocumentObject viewedObject)
            : base(viewedObject)
        {
            this.viewedObject = viewedObject;
			formsControl = new FormsControl();
			this.Controls.Add(formsControl);
			formsControl.PreferredHeightChanged += formsControl_PreferredHeightChanged;
        }

		/// <summary>
		/// The hosted control stays empty until a subclass calls this.
		/// </summary>
		protected void Init(IFormsControlSpec spec)
		{
			formsControl.Init(spec);
		}

        public override void RebuildContents()
        {
			formsControl.RebuildContents();
        }

		private void formsControl_PreferredHeightChanged()
		{
			// A resizable form is anchored on all four sides and fills the client height minus 12
			// pixels. A fixed form keeps its preferred height plus 6 pixels and is anchored top,
			// left and right only.
			if (formsControl.IsResizable)
			{
				formsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				formsControl.Height = this.ClientSize.Height - 12;
			}
			else
			{
				formsControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				formsControl.Height = formsControl.PreferredHeight + 6;
			}
		}

		protected override Point ScrollToControl(Control activeControl)
		{
			// Returning the current location prevents the panel from
			// scrolling to the active control when the panel loses and regains focus
			return this.DisplayRectangle.Location;
		}
	}
}
