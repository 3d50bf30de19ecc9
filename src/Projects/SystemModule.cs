/*
 * Holds the identifiers of the System module's entities, attributes, associations, roles, Java
 * actions and images, and decides which entities may be specialized. LoadSystemModule writes the
 * embedded System project to a temporary file, opens it, clones its single module named "System",
 * marks the clone non-editable and as the system module, and deletes the file.
 * GetRuntimeSystemModule clones a project's system module and extends its domain model with a
 * PrivateFileDocument entity and a "__FileName__" attribute on FileDocument. Access rules built
 * here grant the User and Administrator module roles, either read-write with create and delete or
 * read-only without them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.Projects
{
	/// <summary>
	/// This class contains constants and static util methods for accessing 
	/// system modules.
	///
	/// Since all core element classes are generated, we cannot just add 
	/// additional functionality such as these static members to them. 
	/// Therefore, we use a separate class for this state.
	/// </summary>
	public static class SystemModule
	{
		// Constants for system module identifiers

		public static readonly ModuleIdentifier ModuleId = new ModuleIdentifier("System");

		/// <summary>
		/// Static readonly fields are initialized in textual order, so ModuleId must stay above
		/// every identifier built from it, just as FileDocumentId and ImageId must precede their
		/// attribute identifiers.
		/// </summary>
		public static readonly EnumerationIdentifier DeviceTypeId = new EnumerationIdentifier(ModuleId, "DeviceType");

		public static readonly EntityIdentifier FileDocumentId = new EntityIdentifier(ModuleId, "FileDocument");
		public static readonly AttributeIdentifier FileDocumentFileIDId = new AttributeIdentifier(FileDocumentId, "FileID");

		public static readonly EntityIdentifier ImageId = new EntityIdentifier(ModuleId, "Image");
		public static readonly AttributeIdentifier FileDocumentNameId = new AttributeIdentifier(FileDocumentId, "Name");
		public static readonly AttributeIdentifier FileDocumentContentsId = new AttributeIdentifier(FileDocumentId, "Contents");
		public static readonly AttributeIdentifier FileDocumentHasContentsId = new AttributeIdentifier(FileDocumentId, "HasContents");
		public static readonly AttributeIdentifier ImagePublicThumbnailPathId = new AttributeIdentifier(ImageId, "PublicThumbnailPath");
		public static readonly AttributeIdentifier FileDocumentDeleteAfterDownloadId = new AttributeIdentifier(FileDocumentId, "DeleteAfterDownload");

		public static readonly EntityIdentifier UserId = new EntityIdentifier(ModuleId, "User");
		/// <summary>
		/// These two are parsed from qualified "System.X" strings instead of being built from
		/// ModuleId, so they do not depend on ModuleId's initialization order.
		/// </summary>
		public static readonly EntityIdentifier ErrorId = EntityIdentifier.FromString("System.Error");
		public static readonly EntityIdentifier SoapFaultId = EntityIdentifier.FromString("System.SoapFault");
		public static readonly EntityIdentifier UserRoleId = new EntityIdentifier(ModuleId, "UserRole");

		public static readonly AttributeIdentifier UserFailedLoginsId = new AttributeIdentifier(UserId, "FailedLogins");
		public static readonly AttributeIdentifier UserRoleModelGuidId = new AttributeIdentifier(UserRoleId, "ModelGUID");

		public static readonly ModuleRoleIdentifier UserModuleRoleId = new ModuleRoleIdentifier(ModuleId, "User");
		public static readonly ModuleRoleIdentifier AdministratorModuleRoleId = new ModuleRoleIdentifier(ModuleId, "Administrator");

		public static readonly EntityIdentifier LanguageId = new EntityIdentifier(ModuleId, "Language");
		public static readonly EntityIdentifier UserLimitationId = new EntityIdentifier(ModuleId, "UserLimitation");
		/// <summary>
		/// OWNER_ASSOCIATION_NAME and CHANGED_BY_ASSOCIATION_NAME are constants, fixed at compile
		/// time, so using them here before their declaration below is valid.
		/// </summary>
		public static readonly AssociationIdentifier OwnerId = new AssociationIdentifier(ModuleId, OWNER_ASSOCIATION_NAME);
		public static readonly AssociationIdentifier ChangedById = new AssociationIdentifier(ModuleId, CHANGED_BY_ASSOCIATION_NAME);

		private const string SYSTEM_MODULE_NAME = "System";
		public static readonly JavaActionIdentifier ActivateLicenseJavaId = new JavaActionIdentifier(ModuleId, "ActivateLicenseJava");
		public static readonly JavaActionIdentifier ResetLicenseJavaId = new JavaActionIdentifier(ModuleId, "ResetLicenseJava");
		public static readonly JavaActionIdentifier VerifyPasswordId = new JavaActionIdentifier(ModuleId, "VerifyPassword");

		public const string OWNER_ASSOCIATION_NAME = "owner";
		public const string CHANGED_BY_ASSOCIATION_NAME = "changedBy";

		public static readonly AssociationIdentifier UserRolesId = new AssociationIdentifier(ModuleId, "UserRoles");
		public static readonly AssociationIdentifier UserLanguageId = new AssociationIdentifier(ModuleId, "User_Language");
		public static readonly AssociationIdentifier UserTimeZoneId = new AssociationIdentifier(ModuleId, "User_TimeZone");

		/// <summary>
		/// SystemImages must be initialized before the image identifiers that follow, since each
		/// one is built from it.
		/// </summary>
		public static readonly ImageCollectionIdentifier SystemImages = new ImageCollectionIdentifier(ModuleId, "Images");
		public static readonly ImageIdentifier MicroflowImage = new ImageIdentifier(SystemImages, "Microflow");
		public static readonly ImageIdentifier ModuleImage = new ImageIdentifier(SystemImages, "Module");
		public static readonly ImageIdentifier SaveImage = new ImageIdentifier(SystemImages, "Save");
		public static readonly ImageIdentifier CancelImage = new ImageIdentifier(SystemImages, "Cancel");
		public static readonly ImageIdentifier CloseImage = new ImageIdentifier(SystemImages, "Close");
		public static readonly ImageIdentifier NewImage = new ImageIdentifier(SystemImages, "New");
		public static readonly ImageIdentifier SearchImage = new ImageIdentifier(SystemImages, "Search");
		public static readonly ImageIdentifier DeleteImage = new ImageIdentifier(SystemImages, "Delete");
		public static readonly ImageIdentifier DeselectAllImage = new ImageIdentifier(SystemImages, "DeselectAll");
		public static readonly ImageIdentifier EditImage = new ImageIdentifier(SystemImages, "Edit");
		public static readonly ImageIdentifier SelectAllImage = new ImageIdentifier(SystemImages, "SelectAll");
		public static readonly ImageIdentifier SelectImage = new ImageIdentifier(SystemImages, "Select");
		public static readonly ImageIdentifier CSVImage = new ImageIdentifier(SystemImages, "CSV");
		public static readonly ImageIdentifier ExcelImage = new ImageIdentifier(SystemImages, "Excel");
		public static readonly ImageIdentifier AddImage = new ImageIdentifier(SystemImages, "Add");
		public static readonly ImageIdentifier RemoveImage = new ImageIdentifier(SystemImages, "Remove");
		public static readonly ImageIdentifier BoxPlusImage = new ImageIdentifier(SystemImages, "Box_plus");
		public static readonly ImageIdentifier BoxShareImage = new ImageIdentifier(SystemImages, "Box_share");
		public static readonly ImageIdentifier HammerImage = new ImageIdentifier(SystemImages, "Hammer");

		/// <summary>
		/// Only entities of the System module with one of these exact names may serve as
		/// generalizations; the match is case-sensitive.
		/// </summary>
		private static readonly string[] SPECIALIZATION_WHITE_LIST = new[] {"User", "FileDocument", "Image", "XMLDocument"};

		/// <summary>
		/// Entities from any non-system module always return true; a System entity returns true
		/// only if its name is in the whitelist, so System.User gives true and System.Language
		/// gives false.
		/// </summary>
		public static bool MaySpecialize(IEntity entity)
		{
			if (!entity.GetModule().IsSystemModule)
			{
				return true;
			}

			return Array.Exists(SPECIALIZATION_WHITE_LIST, n => entity.Name == n);
		}

		#region Runtime system module

		internal static IModule LoadSystemModule()
		{
			// GetTempFileName creates an empty file, which WriteAllBytes then overwrites; the
			// finally block deletes it whether opening or extraction succeeds or throws.
			var systemModuleFilePath = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(systemModuleFilePath, MainResources.SystemProject);
				var systemProject = OpenProject(systemModuleFilePath);
				var result = ExtractSystemModule(systemProject, systemModuleFilePath);
				// The flags are set on the extracted clone, so callers receive a module marked
				// read-only and as the system module.
				result.IsEditable = false;
				result.IsSystemModule = true;
				return result;
			}
			finally
			{
				File.Delete(systemModuleFilePath);
			}
		}

		private static IProject OpenProject(string projectFilePath)
		{
			// A missing file becomes FileNotFoundException here, and a storage failure while
			// loading becomes FileLoadException that keeps the original as its inner exception.
			if (!File.Exists(projectFilePath))
			{
				throw new FileNotFoundException("File " + projectFilePath + " could not be found.");
			}
			IProject systemProject = null; 
			try
			{
				// The project is assigned inside the callback; if the callback never assigns it,
				// null is returned.
				Database.Do(projectFilePath, false, db => systemProject = db.Load<Project>(null, false));
			}
			catch(StorageException ex)
			{
				throw new FileLoadException("File " + projectFilePath + " could not be read successfully.", ex);
			}
			
			return systemProject;
		}

		private static IModule ExtractSystemModule(IProject project, string projectFilePath)
		{
			// The match is by exact name; zero matches or more than one match both raise
			// FileFormatException.
			var systemModules = project.UserModules.Where(m => m.Name == SYSTEM_MODULE_NAME).ToList();
			if (systemModules.Count != 1)
			{
				throw new FileFormatException("File " + projectFilePath + " does not contain a System module.");
			}
			return StorageUtil.MakeClone<IModule>(systemModules[0], null, null);
		}

		internal static IModule GetRuntimeSystemModule(IProject project)
		{
			// The cast to the concrete DomainModel is required by the extension helpers, which
			// call AddEntity and build Entity and Attr objects; another IDomainModel
			// implementation would make it throw InvalidCastException.
			var result = Replicator.MakeClone(project.MySystemModule, project);
			var domainModel = (DomainModel)result.DomainModel;
			UndoManager.JustDo(domainModel, () => ExtendDomainModelForRuntime(domainModel));

			return result;
		}

		private static void ExtendDomainModelForRuntime(DomainModel domainModel)
		{
			AddPrivateFileDocumentEntity(domainModel);
			AddFileDocumentFileNameAttribute(domainModel);
		}

		private static void AddPrivateFileDocumentEntity(DomainModel domainModel)
		{
			// The fixed GUID gives the generated entity the same identity each time a runtime
			// module is built.
			var p = new Entity(domainModel, "PrivateFileDocument", Point.Empty)
			{
				Guid = new Guid("3b6f5ca3-28d6-4581-b26e-7ce5bd0e6eeb")	
			};

			// FileDocumentId is resolved against this cloned domain model, so PrivateFileDocument
			// specializes the clone's FileDocument.
			p.SetGeneralization(IdentifierUtil.ApplyResolve<IEntity>(FileDocumentId, domainModel));

			// With allowCUD false the rule grants User and Administrator read-only members and no
			// create or delete, and the XPath limits it to objects whose System.owner is the
			// current user.
			var accessRule = CreateAccessRule(p, false);
			accessRule.Constraint = XPathConstraint.FromString("[System.owner='[%CurrentUser%]']");
			p.AddAccessRule(accessRule);

			domainModel.AddEntity(p);
		}

		private static void AddFileDocumentFileNameAttribute(DomainModel domainModel)
		{
			// First throws InvalidOperationException if the domain model has no entity named
			// FileDocument.
			var fileDocument = domainModel.Entities.First(e => e.Name == FileDocumentId.Name);
			// The attribute is an AutoNumber with a fixed GUID, so its identity stays the same
			// across every runtime module built.
			var filenameAttribute = new Attr(fileDocument, "__FileName__", AttributeType.AutoNumber)
			{
			    Guid = new Guid("a02027b1-e24d-49fc-9b3f-ade644070879")
			};
		    fileDocument.AddAttribute(filenameAttribute, -1);
		}

		/// <summary>
		/// Produces the same rule as GetLegacyImageAccessRule: User and Administrator roles, create
		/// and delete allowed, every member read-write.
		/// </summary>
		public static AccessRule GetLegacyFileDocumentAccessRule(IAccessRuleContainer container)
		{
			return CreateAccessRule(container, true);
		}

		public static AccessRule GetLegacyImageAccessRule(IAccessRuleContainer container)
		{
			return CreateAccessRule(container, true);
		}

		/// <summary>
		/// Adds both System module roles, sets create and delete from allowCUD, refreshes the
		/// member accesses, then sets every member to read-write when allowCUD is true or read-only
		/// when false.
		/// </summary>
		private static AccessRule CreateAccessRule(IAccessRuleContainer container, bool allowCUD)
		{
			var accessRule = new AccessRule(container);
			accessRule.AddModuleRoleId(UserModuleRoleId);
			accessRule.AddModuleRoleId(AdministratorModuleRoleId);
			accessRule.AllowCreate = allowCUD;
			accessRule.AllowDelete = allowCUD;
			accessRule.UpdateMemberAccesses();
			accessRule.SetAllMemberAccess(allowCUD ? MemberAccessRights.ReadWrite : MemberAccessRights.ReadOnly);
			return accessRule;
		}
		#endregion


	}
}
