// Stand-in for the planning service ("Sprintr", contract SprintrService.ModelerIntegrationPortType,
// namespace http://planner.example/modeler): keeps the projects and their sprint stories in
// projects.json, lets stories change status, and creates a Subversion repository for a new
// project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace OnlineServices
{
    public class PlannerService
    {
        private readonly Settings settings;
        private readonly ProjectStore store;
        private readonly Repositories repositories;

        public PlannerService(Settings settings, ProjectStore store, Repositories repositories)
        {
            this.settings = settings;
            this.store = store;
            this.repositories = repositories;
        }

        public void Handle(HttpListenerContext context)
        {
            var request = new SoapRequest(context.Request);
            var operation = request.Body.Name.LocalName;
            if (!settings.IsUser(request.Get("Username"), request.Get("Password")))
            {
                Soap.Fault(context.Response, "401", "The user has no access to the planning service.");
                return;
            }
            lock (store)
            {
                switch (operation)
                {
                    case "GetProjectsV2":
                        if (!settings.ProjectsV2)
                            Soap.Fault(context.Response, "s:Server", "Unknown operation GetProjectsV2");
                        else
                            Soap.Answer(context.Response, new XElement("GetProjectsV2Response", store.Projects.Select(ProjectV2)));
                        break;
                    case "GetProjects":
                        Soap.Answer(context.Response, new XElement("GetProjectsResponse", store.Projects.Select(ProjectV1)));
                        break;
                    case "GetStories":
                        GetStories(context, request.Get("ProjectID"));
                        break;
                    case "SetStoryStatus":
                        SetStoryStatus(context, request.Get("ProjectID"), long.Parse(request.Get("StoryNr")), request.Get("Status"));
                        break;
                    case "CreateNewProject":
                        CreateNewProject(context, request.Get("Name"), request.Get("Summary"));
                        break;
                    case "GetRunningStories":
                        GetRunningStories(context, request.Get("ProjectID"));
                        break;
                    default:
                        Soap.Fault(context.Response, "s:Client", "Unknown operation " + operation);
                        break;
                }
            }
        }

        private static XElement Image(string name)
        {
            return new XElement(name, new XElement("Image", new XElement("base64thumbnail", "")));
        }

        private static XElement ProjectV2(Project p)
        {
            return new XElement("Projects",
                new XElement("AppId", p.ProjectID),
                new XElement("Name", p.Name),
                new XElement("ProjectSummary", p.Summary),
                new XElement("_TeamServerProject", "true"),
                new XElement("SVNLocation", p.SvnLocation),
                Image("Project_Image"),
                new XElement("UseAltSvnLocation", "false"));
        }

        private static XElement ProjectV1(Project p)
        {
            return new XElement("Projects",
                new XElement("ProjectID", p.ProjectID),
                new XElement("Name", p.Name),
                new XElement("Summary", p.Summary),
                new XElement("TeamServerEnabled", "true"),
                new XElement("TeamServerLocation", p.SvnLocation),
                Image("Project_Image"));
        }

        /// <summary>The sprint first, then its stories (a project without a sprint answers no items).</summary>
        private void GetStories(HttpListenerContext context, string projectId)
        {
            var project = store.Find(projectId);
            if (project == null)
            {
                Soap.Fault(context.Response, "s:Client", "Unknown project " + projectId);
                return;
            }
            var items = new List<XElement>();
            if (project.Sprint != null)
            {
                items.Add(new XElement("Items",
                    new XElement("Nr", project.Sprint.Nr),
                    new XElement("Title", project.Sprint.Title),
                    new XElement("SprintPlanning", new XElement("EndDate", XmlConvert.ToString(project.Sprint.EndDate, XmlDateTimeSerializationMode.Unspecified)))));
                items.AddRange(project.Stories.Select(s => new XElement("Items",
                    new XElement("Nr", s.Nr),
                    new XElement("Title", s.Title),
                    new XElement("Parent", new XElement("Nr", s.Parent == 0 ? project.Sprint.Nr : s.Parent)),
                    new XElement("StoryType", s.StoryType),
                    new XElement("Details", s.Details ?? ""),
                    new XElement("StoryPoints", "_" + s.StoryPoints),
                    new XElement("State", s.State))));
            }
            Soap.Answer(context.Response, new XElement("GetStoriesResponse", items));
        }

        private void GetRunningStories(HttpListenerContext context, string projectId)
        {
            var project = store.Find(projectId);
            var stories = project == null ? new List<Story>() : project.Stories.Where(s => s.State == "Started").ToList();
            Soap.Answer(context.Response, new XElement("GetRunningStoriesResponse",
                stories.Select(s => new XElement("Stories", new XElement("Nr", s.Nr), new XElement("Title", s.Title)))));
        }

        private void SetStoryStatus(HttpListenerContext context, string projectId, long storyNr, string status)
        {
            var project = store.Find(projectId);
            var story = project == null ? null : project.Stories.FirstOrDefault(s => s.Nr == storyNr);
            if (story == null)
            {
                Soap.Fault(context.Response, "s:Client", "Unknown item " + storyNr);
                return;
            }
            story.State = status;
            store.Save();
            Soap.Answer(context.Response, new XElement("SetStoryStatusResponse"));
        }

        private void CreateNewProject(HttpListenerContext context, string name, string summary)
        {
            var project = new Project
            {
                ProjectID = Guid.NewGuid().ToString(),
                Name = name,
                Summary = summary ?? ""
            };
            try
            {
                project.SvnLocation = repositories.Create(name, project.ProjectID);
            }
            catch (Exception e)
            {
                Soap.Fault(context.Response, "s:Server", "The Team Server repository could not be created: " + e.Message);
                return;
            }
            store.Projects.Add(project);
            store.Save();
            Soap.Answer(context.Response, new XElement("CreateNewProjectResponse",
                new XElement("Project",
                    new XElement("ProjectID", project.ProjectID),
                    new XElement("Name", project.Name),
                    new XElement("Summary", project.Summary),
                    new XElement("TeamServerEnabled", "true"),
                    new XElement("SVNLocation", project.SvnLocation),
                    Image("Image"))));
        }
    }
}
