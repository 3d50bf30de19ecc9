/*
 * Runs SprintrConnectorImpl against StandIn's planning service with one project, Shop. The
 * connector gets an MxID that is already signed in, so no dialog opens. The tests cover the
 * fallback for the project list and reading and changing a story's status, which StandIn writes to
 * its projects file. A separate test uses environment T, where RefusedWith401 refuses every call
 * without a server.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Sprintr;
using Project = global::OnlineServices.Project;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // The planning service connector against the stand-in: projects from GetProjectsV2, or from
    // GetProjects when the service faults on V2; the current sprint's stories and a status change
    // that the service keeps; a 401 fault read as no account.
    public class SprintrConnectorTests
    {
        /// <summary>
        /// Story 2 is top-level and story 3 is its child; the tests rely on this nesting and on
        /// their states "Open" and "Started".
        /// </summary>
        private static Project Shop()
        {
            return new Project
            {
                ProjectID = "P1",
                Name = "Shop",
                Summary = "Web shop",
                SvnLocation = "svn://127.0.0.1:3690/shop/",
                Sprint = new global::OnlineServices.Sprint { Nr = 1, Title = "Sprint 1", EndDate = new DateTime(2026, 12, 31) },
                Stories =
                {
                    new global::OnlineServices.Story { Nr = 2, Title = "Log in", StoryType = "Bug", StoryPoints = 3, State = "Open" },
                    new global::OnlineServices.Story { Nr = 3, Title = "Two factors", Parent = 2, StoryPoints = 5, State = "Started" }
                }
            };
        }

        [Fact]
        public void ProjectsComeFromGetProjectsWhenGetProjectsV2Faults()
        {
            // With false, StandIn does not answer GetProjectsV2 the V2 way, so the connector has
            // to fall back to GetProjects.
            using (new StandIn(false, Shop()))
            {
                var connector = new SprintrConnectorImpl(StandIn.SignedIn(), DtapEnvironment.P);

                connector.RefreshProjects(false);

                var project = connector.Projects.Single();
                Assert.Equal("P1", project.ProjectID);
                Assert.Equal("Web shop", project.Summary);
                Assert.Equal("svn://127.0.0.1:3690/shop/", project.SvnLocation);
                // A successful fallback still counts as retrieving the projects.
                Assert.True(connector.CouldRetrieveSprintrProjects);
            }
        }

        [Fact]
        public void TheSprintsStoriesAreListedAndAStatusChangeIsKept()
        {
            using (var service = new StandIn(true, Shop()))
            {
                var connector = new SprintrConnectorImpl(StandIn.SignedIn(), DtapEnvironment.P);

                var sprint = connector.GetCurrentSprint("P1").Value;
                Assert.Equal("Sprint 1", sprint.Title);
                // The sprint lists only top-level stories, so Single gives story 2, with story 3
                // nested under it.
                var login = sprint.Stories.Single();
                Assert.Equal(3, login.Points);
                // The service state "Open" maps to Open and "Started" maps to Running.
                Assert.Equal(StoryStatus.Open, login.Status);
                Assert.Equal(StoryStatus.Running, login.Stories.Single().Status);

                Assert.True(connector.SetStoryStatus("P1", 2, StoryStatus.Done).Successful);

                // A fresh GetCurrentSprint reads the service again, so this shows the service kept
                // the change.
                Assert.Equal(StoryStatus.Done, connector.GetCurrentSprint("P1").Value.Stories.Single().Status);
                // Matches the indented JSON that StandIn's store writes back to ProjectsFile.
                Assert.Contains("\"State\": \"Done\"", File.ReadAllText(service.ProjectsFile));
                // Story 9 does not exist, so the update fails with this message.
                Assert.Equal("The story could not be updated because it was deleted. Refresh the stories to synchronize.",
                    connector.SetStoryStatus("P1", 9, StoryStatus.Done).ErrorMessage);
            }
        }

        [Fact]
        public void A401FaultIsReadAsNoAccount()
        {
            // No StandIn is needed: the endpoint of environment T fails in RefusedWith401 before
            // anything is sent.
            var connector = new SprintrConnectorImpl(StandIn.SignedIn(), DtapEnvironment.T);

            // The connector turns fault code 401 into NoSprintrAccountException.
            Assert.Throws<NoSprintrAccountException>(() => connector.CreateProject("Shop", "Web shop"));
        }
    }
}
