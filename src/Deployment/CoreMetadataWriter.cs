/*
 * Writes a project's core deployment metadata as JSON properties through a Newtonsoft JsonWriter,
 * and is exported through MEF as an IMetadataWriter. WriteMetadataProperties emits only property
 * names and values, so the caller must already have started the enclosing JSON object and must
 * close it. Roles are written as an object keyed by role GUID, and AdminRole and each
 * ManageableRoles entry refer to those same GUIDs. Constants and scheduled events are gathered
 * from all user modules in module order, with each module's documents sorted by name.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.ScheduledEvents;
using Zenranix.Modeler.Security;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Deployment
{
  [Export(typeof(IMetadataWriter))]
  class CoreMetadataWriter : IMetadataWriter
  {
    public void WriteMetadataProperties(IProject project, JsonWriter writer)
    {
      writer.WritePropertyName("RuntimeVersion");
      writer.WriteValue(ModelerVersion.GetVersionText());
      writer.WritePropertyName("ProjectID");
      writer.WriteValue(project.ID.ToString());
      writer.WritePropertyName("ProjectName");
      writer.WriteValue(project.SprintrProjectName);
      writer.WritePropertyName("ModelVersion");
      writer.WriteValue(project.ModelVersion);
      writer.WritePropertyName("Description");
      writer.WriteValue(project.ModelDescription);
      writer.WritePropertyName("AdminUser");
      writer.WriteValue(project.Security.AdminUserName);
      writer.WritePropertyName("Roles");
      WriteRoles(writer, project);
      writer.WritePropertyName("AdminRole");
      // The admin role name from the security settings is resolved to the role itself so that its
      // GUID can be written, which matches one of the keys under Roles.
      writer.WriteValue(IdentifierUtil.Resolve<UserRole>(UserRoleIdentifier.FromString(project.Security.AdminUserRoleName), project).Guid.ToString());
      writer.WritePropertyName("Constants");
      WriteConstants(writer, project);
      writer.WritePropertyName("ScheduledEvents");
      WriteScheduledEvents(writer, project);
    }

    private static void WriteRoles(JsonWriter writer, IProject project)
    {
      writer.WriteStartObject();
      foreach (var role in project.Security.UserRoles)
      {
        writer.WritePropertyName(role.Guid.ToString());
        WriteRole(writer, role);
      }
      writer.WriteEndObject();
    }

    private static void WriteRole(JsonWriter writer, UserRole role)
    {
      writer.WriteStartObject();
      writer.WritePropertyName("Name");
      writer.WriteValue(role.Identifier.ToString());
      // Runtime-manageable role identifiers are resolved relative to this role. The
      // ManageableRoles array is left out entirely when the list is empty.
      var manageableRoles = role.RuntimeManageableRoles.Select(rid => IdentifierUtil.Resolve<UserRole>(rid, role)).ToList();
      if (manageableRoles.Any())
        WriteManageableRoles(writer, manageableRoles);
      writer.WriteEndObject();
    }

    private static void WriteManageableRoles(JsonWriter writer, System.Collections.Generic.IEnumerable<UserRole> manageableRoles)
    {
      writer.WritePropertyName("ManageableRoles");
      writer.WriteStartArray();
      foreach (var role in manageableRoles)
      {
        writer.WriteValue(role.Guid.ToString());
      }
      writer.WriteEndArray();
    }

    private static void WriteConstants(JsonWriter writer, IProject project)
    {
      writer.WriteStartArray();
      // SelectMany keeps the order of the user modules and sorts only within each module, so
      // constants from two modules are not merged into one sorted list.
      foreach (var constant in project.UserModules.SelectMany(module =>
        FolderUtil.GetDocuments<Constant>(module).OrderBy(c => c.Name))) // order by module, constant name
      {
        WriteConstant(writer, constant);
      }
      writer.WriteEndArray();
    }

    private static void WriteConstant(JsonWriter writer, Constant constant)
    {
      writer.WriteStartObject();
      writer.WritePropertyName("Name");
      writer.WriteValue(constant.Identifier.ToString());
      writer.WritePropertyName("Type");
      // The data type is written as the name of its kind, and DefaultValue is written as stored on
      // the constant.
      writer.WriteValue(constant.DataType.Kind.ToString());
      writer.WritePropertyName("Description");
      writer.WriteValue(constant.Documentation);
      writer.WritePropertyName("DefaultValue");
      writer.WriteValue(constant.DefaultValue);
      writer.WriteEndObject();
    }

    private static void WriteScheduledEvents(JsonWriter writer, IProject project)
    {
      writer.WriteStartArray();
      // Uses the same ordering as the constants: module order first, then name within each module.
      foreach (var scheduledEvent in project.UserModules.SelectMany(module =>
        FolderUtil.GetDocuments<ScheduledEvent>(module).OrderBy(s => s.Name)))
      {
        WriteScheduledEvent(writer, scheduledEvent);
      }
      writer.WriteEndArray();
    }

    private static void WriteScheduledEvent(JsonWriter writer, ScheduledEvent scheduledEvent)
    {
      writer.WriteStartObject();
      writer.WritePropertyName("Name");
      writer.WriteValue(scheduledEvent.Identifier.ToString());
      writer.WritePropertyName("Description");
      writer.WriteValue(scheduledEvent.Documentation);
      writer.WriteEndObject();
    }
  }
}
