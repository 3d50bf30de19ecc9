/*
 * Carries the registered description of one system text: category and item labels, default English
 * and Dutch strings, and the names of its placeholder parameters, whose count SystemText.Check
 * compares placeholders against.
 */
namespace Zenranix.Modeler.Texts
{
    public class SystemTextInfo
    {
        private readonly string category;
        private readonly string item;
        private readonly string english;
        private readonly string dutch;
        private readonly string[] parameters;

        public SystemTextInfo(string category, string item, string english, string dutch, params string[] parameters)
        {
            this.category = category;
            this.item = item;
            this.english = english;
            this.dutch = dutch;
            this.parameters = parameters;
        }

        /// <summary>
        /// A four-argument call binds to this overload rather than the params one, and passes an
        /// empty array so Parameters is not null for texts without placeholders.
        /// </summary>
        public SystemTextInfo(string category, string item, string english, string dutch)
            : this(category, item, english, dutch, new string[0])
        {
        }


        public string Category
        {
            get { return category; }
        }

        public string Item
        {
            get { return item; }
        }

        public string English
        {
            get { return english; }
        }

        public string Dutch
        {
            get { return dutch; }
        }

        public string[] Parameters
        {
            get { return parameters; }
        }
    }
}
