/*
 * A WinForms control with two picture buttons, deploy to cloud and run locally. Each button raises
 * ButtonClicked with the matching DeployToEnum value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Deployment
{
    public class DeployChoiceControl : UserControl
    {
        private IContainer components;
        private PictureButton btnRun;
        private PictureButton btnDeployToCloud;

        /// <summary>
        /// Starting with an empty handler lets the click handlers invoke the event without a null
        /// check, even when nothing has subscribed.
        /// </summary>
        public event Action<DeployToEnum> ButtonClicked = v => { };
        
        public DeployChoiceControl()
        {
           
            this.InitializeComponent();
        }

        private void btnDeployToCloud_Click(object sender, EventArgs e)
        {
            ButtonClicked(DeployToEnum.Cloud);
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            ButtonClicked(DeployToEnum.Local);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnRun = new PictureButton();
            this.btnDeployToCloud = new PictureButton();
            this.SuspendLayout();
            // btnRun
            this.btnRun.Anchor = AnchorStyles.Right;
            this.btnRun.BackColor = Color.Transparent;
            this.btnRun.HoverImage = global::Zenranix.Modeler.Properties.Resources.deploy_locally_button_hover;
            this.btnRun.Image = global::Zenranix.Modeler.Properties.Resources.deploy_locally_button;
            this.btnRun.Location = new Point(350, 49);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new Size(170, 148);
            this.btnRun.TabIndex = 0;
            this.btnRun.Click += new EventHandler(this.btnRun_Click);
            // btnDeployToCloud
            this.btnDeployToCloud.Anchor = AnchorStyles.Left;
            this.btnDeployToCloud.BackColor = Color.Transparent;
            this.btnDeployToCloud.HoverImage = global::Zenranix.Modeler.Properties.Resources.deploy_cloud_button_hover;
            this.btnDeployToCloud.Image = global::Zenranix.Modeler.Properties.Resources.deploy_cloud_button;
            this.btnDeployToCloud.Location = new Point(104, 49);
            this.btnDeployToCloud.Name = "btnDeployToCloud";
            this.btnDeployToCloud.Size = new Size(170, 148);
            this.btnDeployToCloud.TabIndex = 1;
            this.btnDeployToCloud.Click += new EventHandler(this.btnDeployToCloud_Click);
            // DeployChoiceControl
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = global::Zenranix.Modeler.Properties.Resources.deploy_bg;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.btnDeployToCloud);
            this.Controls.Add(this.btnRun);
            this.Name = "DeployChoiceControl";
            this.Size = new Size(624, 246);
            this.ResumeLayout(false);

        }
    }
}
