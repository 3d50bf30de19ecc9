// Stand-in for Nustache.Core.Template (Nustache is not served by a registry): a named Mustache template, loaded
// from a reader and rendered with its partials ({{> Name}}) found through a TemplateLocator. The rendering itself is
// done by Stubble.Core, with Encoders.HtmlEncode as its encoder.
using System.IO;
using System.Threading.Tasks;
using Stubble.Core.Builders;
using Stubble.Core.Interfaces;

namespace Nustache.Core
{
    public delegate Template TemplateLocator(string name);

    public class Template
    {
        private string text = "";

        public Template(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void Load(TextReader reader)
        {
            text = reader.ReadToEnd();
        }

        public void Render(object data, TextWriter writer, TemplateLocator templateLocator)
        {
            var renderer = new StubbleBuilder()
                .Configure(settings =>
                {
                    // Read at each use, so an encoder swapped in by the caller applies to this render.
                    settings.SetEncodingFunction(value => Encoders.HtmlEncode(value));
                    if (templateLocator != null)
                        settings.SetPartialTemplateLoader(new LocatorLoader(templateLocator));
                })
                .Build();
            writer.Write(renderer.Render(text, data));
        }

        /// <summary>
        /// Gives Stubble the text of a partial by asking the caller's locator for the template of that name.
        /// </summary>
        private class LocatorLoader : IStubbleLoader
        {
            private readonly TemplateLocator locator;

            public LocatorLoader(TemplateLocator locator)
            {
                this.locator = locator;
            }

            public IStubbleLoader Clone()
            {
                return new LocatorLoader(locator);
            }

            public string Load(string name)
            {
                var template = locator(name);
                return template != null ? template.text : null;
            }

            public ValueTask<string> LoadAsync(string name)
            {
                return new ValueTask<string>(Load(name));
            }
        }
    }
}
