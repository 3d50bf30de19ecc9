/*
 * Builds the dialog for creating a deployment package and tracks whether it is versioned. A
 * versioned package takes its branch, revision, version, description and file name from the shared
 * VersionedMdaControl, while an unversioned one takes its file name from the Deployer; either way
 * the file goes into the project's releases folder. Versioned mode starts on only for a versioned
 * project with a signed-in user, and is turned off when the versioned control cannot be
 * initialised.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment
{
   /// <summary>
   /// The form that lets the user create a deployment package, either versioned or unversioned.
   /// </summary>
   public class CreateMdaForm : FormObject
   {
      private readonly IProject project;
      private bool versioned;
      private readonly VersionedMdaControl versionedMdaControl;

      public CreateMdaForm(IProject project, Func<RevLogItem, bool> checkRevision)
      {
         this.project = project;
         // The default is decided once here; ShowDialog may still turn it off.
         versioned = InitiallyUseVersioned;
         versionedMdaControl = new VersionedMdaControl(project, checkRevision, RaiseControlValuesChanged);
      }

      private bool InitiallyUseVersioned
      {
         get { return project.IsVersioned && ModelerGui.Instance.MxIDConnector.IsUserSignedIn; }
      }

      // -- Data --

      public bool Versioned { get { return versioned; } }

      public IRevLine Branch { get { return versionedMdaControl.Branch; } }

      public RevLogItem Revision { get { return versionedMdaControl.Revision; } }

      public Version NewVersion { get { return versionedMdaControl.Version; } }

      public string Description { get { return versionedMdaControl.Description; } }

      public string MdaFilePath
      {
         get
         {
            var fileName = Versioned
               ? versionedMdaControl.GetMdaFileName()
               : Deployer.GetUnversionedMdaFileName(project);
            // For example, with project directory D:\Proj and file name App.mda the path is
            // D:\Proj\releases\App.mda.
            return Path.Combine(project.ProjectDir, "releases", fileName);
         }
      }

      // -- Interface --

      public bool ShowDialog()
      {
         // Init is only tried when versioned mode is the default; if it fails, the dialog opens in
         // unversioned mode instead of being cancelled.
         if (InitiallyUseVersioned && !versionedMdaControl.Init())
         {
            versioned = false;
         }

         var config = new PropertiesFormConfig
         {
            ShownAction = OnShown,
            HelpPageName = "Create+Deployment+Archive+Dialog"
         };

         using (var shownForm = new FormsForm("Create Deployment Package", this, config))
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
         var typeGroupBox = form.AddGroupBox("Type");
         typeGroupBox.AddLabel("A versioned deployment package is built from a fresh download of a specific revision in the Team Server. This means that you can always trace its origin and recreate it. An unversioned deployment package is based on your local project and cannot be traced back to a specific revision.", 0, FontStyle.Regular);
         typeGroupBox.AddLabel("NOTE: If you create a versioned deployment package, your local changes will not be included. To include your local changes, commit them first and then select the committed revision here.", 0, FontStyle.Regular);

         typeGroupBox.AddRadioButtons("Versioned", new[] { true, false }, v => v ? "Yes" : "No", false,
               project.IsVersioned ? null : ObjectUtil.Singleton(true))
            .Get(() => versioned)
            .Set(v =>
            {
               // Choosing No always succeeds, but Yes is only accepted once the versioned control
               // is initialised, running Init on demand; a failed Init leaves the previous choice
               // in place.
               if (!v || versionedMdaControl.Initialized || versionedMdaControl.Init())
               {
                  versioned = v;
               }
            });

         if (!project.IsVersioned)
         {
            typeGroupBox.AddLabel("To create versioned deployment packages, your project needs to be under version control.", 0, FontStyle.Regular)
               .IndentControlMargin();
         }

         // Versioned controls are collected only when versioned is true at the time the form is
         // built.
         if (versioned)
         {
            versionedMdaControl.CollectControls(form);
         }

         var locationGroupBox = form.AddGroupBox("Disk location");
         locationGroupBox.AddTextBox("File name")
            .Get(() => MdaFilePath);
      }
   }
}
