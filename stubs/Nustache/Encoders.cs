// Stand-in for Nustache.Core.Encoders (Nustache is not served by a registry): the process-wide HTML encoder that
// Template.Render applies to escaped {{name}} values. Callers swap it for a while and put the old one back.
namespace Nustache.Core
{
    public static class Encoders
    {
        public delegate string HtmlEncoder(string text);

        public static HtmlEncoder HtmlEncode = DefaultHtmlEncode;

        public static string DefaultHtmlEncode(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }
    }
}
