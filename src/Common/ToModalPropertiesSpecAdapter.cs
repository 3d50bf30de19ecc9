/*
 * Wraps a form object and its forms configuration as a modal properties spec. It supplies the
 * given title and passes commit and focus calls straight to the form object.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Common.Editors;
using Zenranix.Modeler.Utility.UIFramework.Controls;

namespace Zenranix.Modeler.Common
{
	class ToModalPropertiesSpecAdapter : FromFormObjectAndConfig, IModalPropertiesSpec
	{
		private readonly IFormObject formObject;
		private readonly string title;

		public ToModalPropertiesSpecAdapter(IFormObject formObject, FormsControlConfig config, string title = null)
			: base(formObject, config)
		{
			this.formObject = formObject;
			this.title = title;
		}

		public string Title { get { return title; } }

		public bool BeforeCommit()
		{
			return formObject.BeforeCommit();
		}

		public void FocusElement(object obj)
		{
			formObject.FocusElement(obj);
		}

		public int MaxFormHeight
		{
			// Recomputed on every read by collecting the form object's controls into a new
			// FormSpec.
			get
			{
				var spec = new FormSpec();
				formObject.CollectControls(spec);
				return spec.MaxFormHeight;
			}
		}
	}
}
