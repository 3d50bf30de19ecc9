/*
 * Builds the dialog for deploying a project to a cloud app: a header, then a three-column table
 * whose middle column holds the versioned deployment controls and a Destination group showing the
 * app name and licensee. Branch, revision, version and description are all read back from the
 * shared VersionedMdaControl. ShowDialog initialises that control first and returns false without
 * opening the dialog if that fails.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment.Cloud
{
   /// <summary>
   /// The form that is presented to the user when deploying the project to a Zenranix Cloud App.
   /// </summary>
   class DeployToCloudForm : FormObject, IDeployToCloudSettings
   {
      private readonly IApp app;
      private readonly VersionedMdaControl versionedMdaControl;

      public DeployToCloudForm(IProject project, IApp app, Func<RevLogItem, bool> checkRevision)
      {
         this.app = app;
         // The control receives this form's RaiseControlValuesChanged so it can signal the form
         // when its values change.
         versionedMdaControl = new VersionedMdaControl(project, checkRevision, this.RaiseControlValuesChanged);
      }

      // -- Data --

      public IRevLine Branch { get { return versionedMdaControl.Branch; } }

      public long Revision { get { return versionedMdaControl.Revision.Revision; } }

      public Version NewVersion { get { return versionedMdaControl.Version; } }

      public string Description { get { return versionedMdaControl.Description; } }

      // -- Interface --

      public bool ShowDialog()
      {
         if (!versionedMdaControl.Init())
         {
            return false;
         }

         using (var shownForm = new FormsForm("Deploy to the Zenranix Cloud", this
            , new PropertiesFormConfig
            {
               ShownAction = OnShown,
               HelpPageName = "Deploy+To+The+Cloud+Dialog",
               OKCaption = "Deploy", 
               NoMargin = true
            }) { Width = 640 })
         {
            return shownForm.ShowDialog() == DialogResult.OK;
         }
      }

      private void OnShown()
      {
         versionedMdaControl.OnShown();
      }

      // -- Form creation --

      public override void CollectControls(FormSpec form)
      {
         form.AddUserControl(() => new DeployToCloudHeaderControl(), null, null);

         var table = form.AddTable();
         table.AddColumn(6, true);
         // Only the middle column is handed on, so the versioned controls and the destination
         // group sit between the two outer columns.
         var column = table.AddColumn(10, false);
         table.AddColumn(6, true);
         
         versionedMdaControl.CollectControls(column);
         
         var destinationGroupBox = column.AddGroupBox("Destination");
         destinationGroupBox.AddTextBox("App")
           .Get(() => app.Name);
         destinationGroupBox.AddTextBox("Licensee")
            .Get(() => GetLicenseeName(app));
      }

      private static string GetLicenseeName(IApp app)
      {
         // A licensee name is shown as it is; when it is null, a trial app shows "(30-Day Trial)"
         // and any other app type shows "(none)".
         return app.LicenseeName ?? (app.AppType != AppType.Trial ? "(none)" : "(30-Day Trial)");
      }
   }
}
