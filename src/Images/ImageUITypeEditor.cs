/*
 * Lets a property grid change an image identifier through a modal image picker scoped to the
 * edited object; if nothing is picked, the original identifier comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Images {
	public class ImageUITypeEditor : UITypeEditor {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			var identifier = (ImageIdentifier) value;
			var selected = CommonSelectors.SelectImage(UITypeEditorUtil.ExtractDocumentObject<IDocumentObject>(context), identifier);
			if (selected.HasValue) {
				identifier = selected.Value;
			}
			return identifier;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}
	}
}
