// Stand-in for the issue tracker that the Modeler's feedback is posted to (/submitissue/): keeps
// each posted form as <DataDirectory>/feedback/<case number>.txt and answers the case number.
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace OnlineServices
{
    public class FeedbackTracker
    {
        private readonly string directory;

        public FeedbackTracker(Settings settings)
        {
            directory = Path.Combine(settings.DataDirectory, "feedback");
            Directory.CreateDirectory(directory);
        }

        public void Handle(HttpListenerContext context)
        {
            int caseNumber;
            lock (this)
            {
                caseNumber = Directory.GetFiles(directory, "*.txt").Length + 1;
                using (var file = File.Create(Path.Combine(directory, caseNumber + ".txt")))
                    context.Request.InputStream.CopyTo(file);
            }
            var bytes = Encoding.ASCII.GetBytes(caseNumber.ToString());
            context.Response.ContentType = "text/plain";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
