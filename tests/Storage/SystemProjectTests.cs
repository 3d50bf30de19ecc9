using System;
using System.Collections.Generic;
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
    /// The project files the program embeds: the System project the core loads its System module from,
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
            var systemProject = Load(MainResources.SystemProject, false);
            Assert.True(systemProject.IsSystemProject);
            Assert.Equal(new[] { "System" }, systemProject.GetModuleNames());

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
        public void NewProjectTemplateHoldsOneUserModuleAndNoProblems()
        {
            bool conversionNeeded = true;
            // Loaded as Loader30 loads it: with conversion, which a current template does not need.
            var project = Load(MainResources.NewProject, true, c => conversionNeeded = c);

            Assert.False(conversionNeeded);
            Assert.Equal(new[] { "MyFirstModule" }, project.UserModules.Select(m => m.Name));
            Assert.Equal(new[] { "System", "MyFirstModule" }, project.GetModuleNames());
            Assert.False(project.IsSystemProject);
            Assert.Equal("en_US", project.Settings.DefaultLanguageCode);
            // What running, deploying and exporting a new project read.
            Assert.Equal("Default", project.Settings.ActiveConfiguration.Name);
            Assert.Equal("Administrator", project.Security.AdminUserRoleName);
            // Checked as the open project, as the program checks it.
            var openProject = ModelerCore.Instance.Project;
            ModelerCore.Instance.Project = project;
            try
            {
                project.PostprocessProject();
                Assert.Empty(project.Check().GetAllProblems().Select(p => p.Message));
            }
            finally
            {
                ModelerCore.Instance.Project = openProject;
            }
        }

        /// <summary>
        /// The embedded project, read from a file as the program reads it.
        /// </summary>
        private static Project Load(byte[] contents, bool convert, Action<bool> conversionNeeded = null)
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, contents);
                bool converted = false;
                var project = Database.Do(path, false, db => db.Load<Project>(null, new Dictionary<Guid, IStorageUnit>(), out converted, convert));
                if (conversionNeeded != null)
                    conversionNeeded(converted);
                return project;
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
