using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Security
{
	/// <summary>
	/// Shows whether the project's security is complete: the security icon with "Complete", or the
	/// partly-set icon with "Incomplete", as the module status overview says it per module.
	/// </summary>
	public class SecurityStatusControl : UserControl
	{
		private readonly PictureBox picture;
		private readonly Label label;

		public SecurityStatusControl()
		{
			picture = new PictureBox { Size = new Size(16, 16), Location = new Point(0, 2), SizeMode = PictureBoxSizeMode.CenterImage };
			label = new Label { AutoSize = true, Location = new Point(20, 3) };
			Controls.Add(picture);
			Controls.Add(label);
			Size = new Size(200, 20);
			SetStatus(false);
		}

		public void SetStatus(bool complete)
		{
			picture.Image = complete ? Properties.Resources.SecuritySet : Properties.Resources.SecurityPartlySet;
			label.Text = complete ? "Complete" : "Incomplete";
		}
	}
}
