// Stand-in for the online services: the Team Server. Each new planning project gets a
// Subversion repository (svnadmin) under <DataDirectory>/repos with trunk, branches and tags,
// served by svnserve on 127.0.0.1 to the configured users.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace OnlineServices
{
    public class Repositories
    {
        private readonly Settings settings;
        private readonly string root;

        public Repositories(Settings settings)
        {
            this.settings = settings;
            root = Path.Combine(settings.DataDirectory, "repos");
            Directory.CreateDirectory(root);
        }

        /// <summary>Starts svnserve on the repositories (unless they are served as file:// URLs).</summary>
        public void Start()
        {
            WritePasswordFile();
            if (settings.SvnPort == 0)
                return;
            // svnserve runs under a shell that ends it when this program ends, however it ends.
            var command = string.Format(
                "svnserve --daemon --foreground --root '{0}' --listen-host 127.0.0.1 --listen-port {1} & s=$!; " +
                "while kill -0 {2} 2>/dev/null && kill -0 $s 2>/dev/null; do sleep 1; done; kill $s 2>/dev/null",
                root.Replace("'", "'\\''"), settings.SvnPort, Process.GetCurrentProcess().Id);
            Process.Start(new ProcessStartInfo("sh", "-c \"" + command + "\"") { UseShellExecute = false });
        }

        /// <summary>Creates the repository of a new project; returns its URL.</summary>
        public string Create(string projectName, string projectId)
        {
            var safeName = new string(projectName.Select(c => char.IsLetterOrDigit(c) ? c : '-').ToArray());
            var name = safeName + "-" + projectId.Substring(0, 8);
            var directory = Path.Combine(root, name);
            Run("svnadmin", string.Format("create \"{0}\"", directory));
            File.WriteAllText(Path.Combine(directory, "conf", "svnserve.conf"),
                "[general]\nanon-access = none\nauth-access = write\npassword-db = ../../passwd\nrealm = Team Server\n");
            var fileUrl = new Uri(directory).AbsoluteUri;
            Run("svn", string.Format("mkdir --non-interactive -m \"Team Server project {0}\" \"{1}/trunk\" \"{1}/branches\" \"{1}/tags\"", safeName, fileUrl));
            return settings.SvnPort == 0 ? fileUrl + "/" : string.Format("svn://127.0.0.1:{0}/{1}/", settings.SvnPort, name);
        }

        private void WritePasswordFile()
        {
            var text = new StringBuilder("[users]\n");
            foreach (var user in settings.Users)
                text.AppendFormat("{0} = {1}\n", user.Key, user.Value);
            File.WriteAllText(Path.Combine(root, "passwd"), text.ToString());
        }

        private static void Run(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(info))
            {
                process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " failed: " + error.Trim());
            }
        }
    }
}
