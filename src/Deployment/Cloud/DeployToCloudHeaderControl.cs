/*
 * Draws the fixed-height banner of the cloud deployment dialog from two resource images.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Deployment.Cloud
{
    /// <summary>
    /// The banner at the top of the Deploy to the Zenranix Cloud dialog: the header image on the
    /// left, the background image filling the rest of the width.
    /// </summary>
    public class DeployToCloudHeaderControl : UserControl
    {
        private PictureBox headerPicture;

        public DeployToCloudHeaderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picture keeps its aspect within its left-docked box, and the stretched background
        /// fills the rest of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPicture = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).BeginInit();
            this.SuspendLayout();
            // headerPicture
            this.headerPicture.BackColor = Color.Transparent;
            this.headerPicture.Dock = DockStyle.Left;
            this.headerPicture.Image = global::Zenranix.Modeler.Properties.Resources.CloudDeployHeader;
            this.headerPicture.Name = "headerPicture";
            this.headerPicture.Size = new Size(400, 70);
            this.headerPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.headerPicture.TabStop = false;
            // DeployToCloudHeaderControl
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = global::Zenranix.Modeler.Properties.Resources.CloudDeployBackgroundRight;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.headerPicture);
            this.Name = "DeployToCloudHeaderControl";
            this.Size = new Size(640, 70);
            ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
