/*
 * Writes and escapes Java properties content. Keys escape every space and values only leading
 * ones. Characters above 127 or below space become escapes, so the ISO-8859-1 output holds only
 * ASCII.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
    public static class JavaPropertiesUtil
    {
		private static readonly Encoding ISO_8859_1 = Encoding.GetEncoding("ISO-8859-1");
		
		/// <summary>
		/// Java properties are java-specific flavour of ISO 8859-1 with obscure character escaping
		/// (http://docs.oracle.com/javase/6/docs/api/java/util/Properties.html).
		/// </summary>
		/// <param name="filePath">Output file path</param>
		/// <param name="properties">Key-Value mapping. Values should be unescaped, i.e. contain a backslash rather than '\\'.</param>
		[PublicAPI]
		public static void WritePropertiesFile(string filePath, Dictionary<string, string> properties)
		{
			using (var writer = new StreamWriter(filePath, false, ISO_8859_1))
			{
				foreach (var pair in properties)
				{
					// Lines are written in the dictionary's enumeration order.
					writer.WriteLine("{0}={1}", EscapeKey(pair.Key), EscapeValue(pair.Value));
				}
			}
		}

        [PublicAPI]
        public static string EscapeKey(string key)
        {
            return Escape(key, false);
        }

        [PublicAPI]
        public static string EscapeValue(string value)
        {
            return Escape(value, true);
        }

		private static string Escape(string text, bool escapeOnlyLeadingSpaces //for property values
		)
		{
			var sb = new System.Text.StringBuilder();
			// escaping starts true. For values the first non-space turns it off; for keys it stays
			// on. E.g. value '  a b' becomes two escaped spaces followed by 'a b', and key 'a b'
			// becomes 'a\ b'.
			var escaping = true;
			
			foreach (var c in text)
			{
				if (c == ' ')
				{
					sb.Append(escaping ? @"\ " : " ");
				}
				else
				{
					escaping = !escapeOnlyLeadingSpaces;
					switch (c)
					{
						case '\t': sb.Append(@"\t"); break;
						case '\f': sb.Append(@"\f"); break;
						case '\n': sb.Append(@"\n"); break;
						case '\r': sb.Append(@"\r"); break;
						case '#': sb.Append(@"\#"); break;
						case '!': sb.Append(@"\!"); break;
						case '=': sb.Append(@"\="); break;
						case ':': sb.Append(@"\:"); break;
						case '\\': sb.Append(@"\\"); break;
						default:
							if (c > 127 || c < ' ')
							{
								var escaped = string.Format(@"\u{0:x4}", (int)c);
								sb.Append(escaped);
							}
							else
							{
								sb.Append(c);
							}
							break;
					}
				}
			}
			
			return sb.ToString();
		}
    }
}
