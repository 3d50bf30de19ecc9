/*
 * Property form for an image document, with a General group showing the name and the image's width
 * and height. The width and height fields have a minimum of 1, and each control reads its value
 * through a getter lambda on the element.
 */
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Images
{
	public class ImageForm : DocumentObjectForm<MxImage>
	{
		public ImageForm(MxImage image): base(image)
		{
		}

		public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
		{
			GroupBoxSpec gbGeneral = grp.AddGroupBox("General");
			gbGeneral.AddTextBox("Name").Get(() => Element.Name);
			gbGeneral.AddNumericUpDown("Width", min: 1).Get(() => Element.Image.Width);
			gbGeneral.AddNumericUpDown("Height", min: 1).Get(() => Element.Image.Height);
		}
	}
}
