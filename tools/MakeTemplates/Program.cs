// MakeTemplates: makes the two project files that the program embeds as MainResources.SystemProject and
// MainResources.NewProject (src/Main/MainResources.resx): src/Main/SystemProject.mpr, the project whose only module
// is the System module the program refers to (SystemModule), and src/Main/NewProject.mpr, the template of a new
// project (one first module; the project documents come from the registered project document types). Both are
// built with the program's own model classes and written as the program saves a project (Database.Create).
//
// To remake them (from the repository root), then rebuild the program, which embeds them:
//
//     dotnet build tools/MakeTemplates/MakeTemplates.csproj -nologo -v q
//     mono tools/MakeTemplates/bin/Debug/net48/MakeTemplates.exe src/Main
//
using System;
using System.Drawing;
using System.IO;
using Zenranix.Modeler;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tools.MakeTemplates
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var outputDir = args.Length > 0 ? args[0] : Path.Combine("src", "Main");
            StartCore();

            Project systemProject = null, newProject = null;
            UndoManager.JustDo(null, () =>
            {
                systemProject = MakeSystemProject();
                newProject = MakeNewProject();
            });
            Save(systemProject, Path.Combine(outputDir, "SystemProject.mpr"));
            Save(newProject, Path.Combine(outputDir, "NewProject.mpr"));
            // The build recompiles the .resx (and so embeds the new files) only when the .resx is newer than its output.
            var resx = Path.Combine(outputDir, "MainResources.resx");
            if (File.Exists(resx))
                File.SetLastWriteTimeUtc(resx, DateTime.UtcNow);
            return 0;
        }

        /// <summary>
        /// The plug-ins (document types, converters, summaries) and the storage are set up by the ModelerCore
        /// constructor, which ends by loading the System module from the embedded System project. When that project
        /// is not embedded yet (or not loadable) that last step fails; everything this tool needs is in place by then.
        /// </summary>
        private static void StartCore()
        {
            // The plug-in folder beside Modeler.exe that ModelerAssemblySource reads.
            Directory.CreateDirectory(Path.Combine(ModelerCore.ModelerDirectory, "plugins"));
            try
            {
                new ModelerCore(new ModelerAssemblySource());
            }
            catch (Exception e) when (ModelerCore.IsInitalized && Database.TypeCache != null)
            {
                Console.WriteLine("No System module loaded from the embedded System project ({0}: {1}).", e.GetType().Name, e.Message);
            }
        }

        private static void Save(Project project, string path)
        {
            File.Delete(path);
            Database.Create(path, project, null);
            Console.WriteLine("Wrote {0}", path);
        }

        private static Project MakeNewProject()
        {
            var project = new Project();
            project.Settings.DefaultLanguageCode = "en_US";
            project.AddModule(new Module(project, "MyFirstModule"), false);
            // The settings start with the en_US language; ActiveConfiguration (run, deploy, export) needs a configuration.
            project.Settings.AddConfiguration(new ServerConfiguration(project.Settings, "Default"));
            // The administrator (AdminUserName keeps its default) gets this role, which the deployment metadata names.
            var security = (ProjectSecurity)project.Security;
            var administrator = new UserRole(security, "Administrator");
            administrator.AddModuleRole(SystemModule.AdministratorModuleRoleId);
            security.AddUserRole(administrator);
            security.AdminUserRoleName = administrator.Name;
            // Made by this version: nothing for the Conversion Wizard to do.
            project.Settings.ConversionState = ConversionState.Finished;
            // The texts of every registered system text, in English and Dutch, as the conversion of a loaded project adds them.
            project.SystemTextCollection.FixSystemTexts();
            return project;
        }

        private static Project MakeSystemProject()
        {
            var project = new Project();
            typeof(Project).GetProperty("IsSystemProject").SetValue(project, true);
            project.Settings.DefaultLanguageCode = "en_US";
            var module = new Module(project, SystemModule.ModuleId.Name);
            project.AddModule(module, false);

            var deviceType = new Enumeration(module, SystemModule.DeviceTypeId.Name);
            foreach (var value in new[] { "Phone", "Tablet", "Desktop" })
                deviceType.AddEnumValue(new EnumerationValue(deviceType, value, value));
            module.AddDocument(deviceType, false);

            AddDomainModel(module.DomainModel);

            module.ModuleSecurity.AddModuleRole(new ModuleRole(module.ModuleSecurity, SystemModule.UserModuleRoleId.Name));
            module.ModuleSecurity.AddModuleRole(new ModuleRole(module.ModuleSecurity, SystemModule.AdministratorModuleRoleId.Name));

            AddImages(module);
            AddJavaActions(module);
            return project;
        }

        private static void AddDomainModel(DomainModel domainModel)
        {
            var fileDocument = AddEntity(domainModel, SystemModule.FileDocumentId.Name, 20, 20,
                Tuple.Create(SystemModule.FileDocumentFileIDId.Name, AttributeType.AutoNumber),
                Tuple.Create(SystemModule.FileDocumentNameId.Name, AttributeType.String),
                Tuple.Create(SystemModule.FileDocumentDeleteAfterDownloadId.Name, AttributeType.Boolean),
                Tuple.Create(SystemModule.FileDocumentContentsId.Name, AttributeType.Binary),
                Tuple.Create(SystemModule.FileDocumentHasContentsId.Name, AttributeType.Boolean));
            var image = AddEntity(domainModel, SystemModule.ImageId.Name, 20, 220,
                Tuple.Create(SystemModule.ImagePublicThumbnailPathId.Name, AttributeType.String));
            image.SetGeneralization(fileDocument);
            // Named with User, FileDocument and Image in SystemModule's list of System entities that may be specialized.
            AddEntity(domainModel, "XMLDocument", 20, 320).SetGeneralization(fileDocument);

            var user = AddEntity(domainModel, SystemModule.UserId.Name, 320, 20,
                Tuple.Create("Name", AttributeType.String),
                Tuple.Create("Password", AttributeType.HashString),
                Tuple.Create(SystemModule.UserFailedLoginsId.Name, AttributeType.Integer));
            var userRole = AddEntity(domainModel, SystemModule.UserRoleId.Name, 650, 20,
                Tuple.Create("Name", AttributeType.String),
                Tuple.Create(SystemModule.UserRoleModelGuidId.Name, AttributeType.String));
            var language = AddEntity(domainModel, SystemModule.LanguageId.Name, 650, 160,
                Tuple.Create("Code", AttributeType.String),
                Tuple.Create("Description", AttributeType.String));
            var timeZone = AddEntity(domainModel, "TimeZone", 650, 300,
                Tuple.Create("Code", AttributeType.String),
                Tuple.Create("Description", AttributeType.String));
            AddEntity(domainModel, SystemModule.UserLimitationId.Name, 320, 220);
            AddEntity(domainModel, "LicenseInformation", 320, 340);
            var error = AddEntity(domainModel, SystemModule.ErrorId.Name, 20, 440,
                Tuple.Create("ErrorType", AttributeType.String),
                Tuple.Create("Message", AttributeType.String),
                Tuple.Create("Stacktrace", AttributeType.String));
            var soapFault = AddEntity(domainModel, SystemModule.SoapFaultId.Name, 20, 600,
                Tuple.Create("Code", AttributeType.String),
                Tuple.Create("Reason", AttributeType.String),
                Tuple.Create("Detail", AttributeType.String));
            soapFault.SetGeneralization(error);

            user.AddAssociation(userRole, SystemModule.UserRolesId.Name).Type = AssociationType.ReferenceSet;
            user.AddAssociation(language, SystemModule.UserLanguageId.Name);
            user.AddAssociation(timeZone, SystemModule.UserTimeZoneId.Name);
        }

        private static Entity AddEntity(DomainModel domainModel, string name, int x, int y, params Tuple<string, AttributeType>[] attributes)
        {
            var entity = new Entity(domainModel, name, new Point(x, y));
            foreach (var attribute in attributes)
                entity.AddAttribute(new Attr(entity, attribute.Item1, attribute.Item2));
            domainModel.AddEntity(entity);
            return entity;
        }

        private static void AddAssociation(DomainModel domainModel, string name, IEntity parent, IEntity child, AssociationType type)
        {
            domainModel.AddAssociation(new Association(domainModel, Guid.NewGuid(), name, parent, child, type, AssociationOwner.Default,
                DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences, Point.Empty, Point.Empty, ""));
        }

        /// <summary>
        /// The images of System.Images (SystemModule names them), drawn with the program's own icons.
        /// </summary>
        private static void AddImages(Module module)
        {
            var collection = new MxImageCollection(module, SystemModule.SystemImages.Name);
            var icons = new[]
            {
                Tuple.Create(SystemModule.MicroflowImage, (Image)Resources.microflow),
                Tuple.Create(SystemModule.ModuleImage, (Image)Resources.module),
                Tuple.Create(SystemModule.SaveImage, (Image)Resources.saveHS),
                Tuple.Create(SystemModule.CancelImage, (Image)Resources.cancel),
                Tuple.Create(SystemModule.CloseImage, (Image)Resources.forms_button_cancel),
                Tuple.Create(SystemModule.NewImage, (Image)Resources.New),
                Tuple.Create(SystemModule.SearchImage, (Image)Resources.search_16),
                Tuple.Create(SystemModule.DeleteImage, (Image)Resources.Delete),
                Tuple.Create(SystemModule.DeselectAllImage, (Image)Resources.DeselectAll),
                Tuple.Create(SystemModule.EditImage, (Image)Resources.Edit),
                Tuple.Create(SystemModule.SelectAllImage, (Image)Resources.SelectAll),
                Tuple.Create(SystemModule.SelectImage, (Image)Resources.accept),
                Tuple.Create(SystemModule.CSVImage, (Image)Resources.page_white_csv),
                Tuple.Create(SystemModule.ExcelImage, (Image)Resources.page_white_excel),
                Tuple.Create(SystemModule.AddImage, (Image)Resources.Add),
                Tuple.Create(SystemModule.RemoveImage, (Image)Resources.Remove),
                Tuple.Create(SystemModule.BoxPlusImage, (Image)Resources.datastore_add),
                Tuple.Create(SystemModule.BoxShareImage, (Image)Resources.Export),
                Tuple.Create(SystemModule.HammerImage, (Image)Resources.deploy),
            };
            foreach (var icon in icons)
                collection.AddImage(new MxImage(collection, icon.Item1.Name, icon.Item2));
            module.AddDocument(collection, false);
        }

        /// <summary>
        /// The Java actions whose code ActionsCode writes itself; their parameters carry the names that code uses.
        /// </summary>
        private static void AddJavaActions(Module module)
        {
            var licenseInformation = new EntityIdentifier(SystemModule.ModuleId, "LicenseInformation");
            var activate = new JavaAction(module, SystemModule.ActivateLicenseJavaId.Name);
            activate.Parameters.Add(new JavaActionParameter(activate, "licenseInformation", DataType.Object(licenseInformation, activate)));
            module.AddDocument(activate, false);

            var reset = new JavaAction(module, SystemModule.ResetLicenseJavaId.Name);
            reset.Parameters.Add(new JavaActionParameter(reset, "licenseInformation", DataType.Object(licenseInformation, reset)));
            module.AddDocument(reset, false);

            var verify = new JavaAction(module, SystemModule.VerifyPasswordId.Name);
            verify.Parameters.Add(new JavaActionParameter(verify, "userName", DataType.String));
            verify.Parameters.Add(new JavaActionParameter(verify, "password", DataType.String));
            module.AddDocument(verify, false);
        }
    }
}
