using System.IO;
using System.Text;

namespace Zenranix.Modeler.Packages
{
	/// <summary>
	/// Utility class for stream related methods
	/// </summary>
	public static class StreamUtil
	{
		/// <summary>
		/// Returns a new stream in with carriage return + new lines have been replaced by new lines ('\r\n' => '\n').
		/// </summary>
		public static Stream FilterNewLines(this Stream stream)
		{
			var builder = new StringBuilder();
			var reader = new StreamReader(stream);
			int ch;
			// A lone '\r' also turns into '\n'. In a "\r\n" pair the '\r' is dropped and the '\n'
			// is kept, so "a\r\nb" and "a\rb" both become "a\nb".
			while ((ch = reader.Read()) != -1)
			{
				var c = (char) ch;
				if (c == '\r')
				{
					var peek = reader.Peek();
					if (peek == -1 || peek != '\n')
						builder.Append('\n');
				}
				else
					builder.Append(c);
			}
			// The input is decoded with StreamReader's default detection, but the output is always
			// UTF-8, and the input stream is left open.
			return new MemoryStream(Encoding.UTF8.GetBytes(builder.ToString()));
		}
	}
}
