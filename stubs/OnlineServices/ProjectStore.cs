// Stand-in for the online services: the planning service's projects, sprints and stories, kept
// in <DataDirectory>/projects.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace OnlineServices
{
    public class ProjectStore
    {
        private readonly string path;

        public ProjectStore(string path)
        {
            this.path = path;
            Projects = File.Exists(path)
                ? JsonConvert.DeserializeObject<List<Project>>(File.ReadAllText(path))
                : new List<Project>();
        }

        public List<Project> Projects { get; private set; }

        public Project Find(string projectId)
        {
            return Projects.FirstOrDefault(p => p.ProjectID == projectId);
        }

        public void Save()
        {
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonConvert.SerializeObject(Projects, Formatting.Indented));
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temporary, path);
        }
    }

    public class Project
    {
        public string ProjectID { get; set; }
        public string Name { get; set; }
        public string Summary { get; set; }
        public string SvnLocation { get; set; }
        /// <summary>Null when the project has no current sprint.</summary>
        public Sprint Sprint { get; set; }
        public List<Story> Stories { get; set; } = new List<Story>();
    }

    public class Sprint
    {
        public long Nr { get; set; }
        public string Title { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class Story
    {
        public long Nr { get; set; }
        /// <summary>The Nr of the parent story; 0 for a story of the sprint itself.</summary>
        public long Parent { get; set; }
        public string Title { get; set; }
        /// <summary>Feature or Bug.</summary>
        public string StoryType { get; set; } = "Feature";
        public string Details { get; set; }
        /// <summary>1, 2, 3, 5, 8, 13, 20, 40 or 100.</summary>
        public int StoryPoints { get; set; } = 1;
        /// <summary>Open, Started or Done.</summary>
        public string State { get; set; } = "Open";
    }
}
