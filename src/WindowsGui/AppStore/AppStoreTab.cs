/*
 * Hosts the WPF app store control inside a Windows Forms dock tab through an ElementHost and
 * forwards each navigation request to that control. The constructor builds the layout before
 * passing the importer to the control's Init, so the control exists when it is initialized.
 * Closing the tab only hides it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Common;
using System.Windows.Forms.Integration;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public class AppStoreTab : ModelerTab
    {
        private IContainer components;
        private ElementHost elementHost1;
        private AppStoreControl appStoreControl;

        public AppStoreTab(IAppStoreAppImporter appStoreAppImporter)
        {
            InitializeComponent();
            appStoreControl.Init(appStoreAppImporter);
        }

        public void OpenSubCategory(AppStoreConnector.Proxies.MxSubcategory subCategory)
        {
            this.appStoreControl.OpenSubCategory(subCategory);
        }

        public void OpenApp(string appId)
        {
            this.appStoreControl.OpenApp(appId);
        }

        public void SetPrivacyType(PrivacyType privacyType)
        {
            this.appStoreControl.SetPrivacyType(privacyType);
        }

        public void OpenZenranixSsoModule()
        {
            this.appStoreControl.OpenZenranixSsoModule();
        }

        /// <summary>
        /// The designer component container is disposed only on an explicit dispose and only when
        /// it exists; the base cleanup runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.appStoreControl = new Zenranix.Modeler.WindowsGui.AppStore.AppStoreControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(550, 400);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.appStoreControl;
            // 
            // AppStoreTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CloseAction = TD.SandDock.DockControlCloseAction.HideOnly;
            this.Controls.Add(this.elementHost1);
            this.Name = "AppStoreTab";
            this.Text = "App Store";
            this.ResumeLayout(false);

        }
    }
}
