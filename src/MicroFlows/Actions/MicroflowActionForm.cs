/*
 * Base for action edit dialogs. It holds the action being edited and takes the dialog title and
 * help page from it. It lays out the controls as an Input group, then the action section, then an
 * Output group. Subclasses must supply the action section, while the input and output parts
 * default to empty.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions {
	public abstract class MicroflowActionForm<TAction> : DefaultFormSpec where TAction : MicroflowAction
	{
		private readonly TAction element;

		public TAction Element { get { return element; } }

		protected MicroflowActionForm(TAction element) {
			this.element = element;
		}

		public override string Title {
			// The title is the action's type description in title case.
			get { return StringUtil.TitleCase(Description.Type(Element, false)); }
		}

		public override string HelpPageName {
			get { return Element.GetHelpPageName(); }
		}

		public override void CollectControls(IGroup form, IUIFrameworkForm uiForm) {
			// The order is fixed: Input first, then the action controls added straight to the form
			// (subclasses add their own group box), then Output.
			CollectInputControls(form.AddGroupBox("Input"));
			CollectActionControls(form);
			CollectOutputControls(form.AddGroupBox("Output"));
		}

		protected abstract void CollectActionControls(IGroup form);

		protected virtual void CollectOutputControls(IGroup outputGroup) {
			// do nothing
		}

		protected virtual void CollectInputControls(IGroup inputGroup) {
			// do nothing
		}
	}
}
