using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Storage
{
    /// <summary>
    /// The project files the program embeds (issue 8): the System project the core loads its System module from,
    /// and the template a new project is loaded from.
    /// </summary>
    public class SystemProjectTests
    {
        public SystemProjectTests()
        {
            ModelerCoreFixture.Start();
        }

        [Fact]
        public void SystemModuleLoadsAndNewProjectsResolveItsEntities()
        {
            Assert.Null(ModelerCoreFixture.SystemModuleError);

            var module = SystemModule.LoadSystemModule();

            Assert.Equal("System", module.Name);
            Assert.True(module.IsSystemModule);
            Assert.False(module.IsEditable);
            var project = new Project();
            var user = SystemModule.UserId.Resolve(project);
            Assert.NotNull(user);
            Assert.Contains(user.GetAttributes(), a => a.Name == "FailedLogins");
            var image = SystemModule.ImageId.Resolve(project);
            Assert.True(image.IsSpecializationOf(SystemModule.FileDocumentId.Resolve(project)));
            Assert.Equal(SystemModule.UserRoleId, SystemModule.UserRolesId.Resolve(project).ChildIdentifier);
        }

        [Fact]
        public void NewProjectTemplateHoldsOneUserModule()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, MainResources.NewProject);

                var project = Database.Do(path, false, db => db.Load<Project>(null, false));

                Assert.Equal(new[] { "MyFirstModule" }, project.UserModules.Select(m => m.Name));
                Assert.False(project.IsSystemProject);
                Assert.Equal("en_US", project.Settings.DefaultLanguageCode);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
