/*
 * Records where a piece of text occurs: the document object it came from and the text itself. The
 * focus object and the document are looked up from the origin on first use and cached. Two
 * occurrences are equal when their texts are equal, whatever their origin.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Texts
{
	public class TextOccurrence
	{
		private readonly IDocumentObject origin;
		private IDocumentObject focusObject;
		private readonly Text text;
		private IDocument document;

		public TextOccurrence(IDocumentObject origin, Text text)
		{
			this.origin = origin;
			this.text = text;
			document = null;
		}

		public IDocumentObject FocusObject
		{
			get
			{
				// A lookup that returns null is not cached, so it is repeated on each access.
				if (focusObject == null)
				{
					focusObject = DocumentObjectUtil.GetFocusObject(origin);
				}
				return focusObject;
			}
		}

		public IDocument Document
		{
			get
			{
				if (document == null)
				{
					document = origin.GetDocument();
				}
				return document;
			}
		}

		public Text Text
		{
			get { return text; }
		}

		private bool Equals(TextOccurrence other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Only the text is compared, so occurrences from different origins with equal texts
			// count as the same.
			return Equals(other.text, text);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type must match, so a subclass instance is never equal to a
			// TextOccurrence.
			if (obj.GetType() != typeof (TextOccurrence)) return false;
			return Equals((TextOccurrence) obj);
		}

		public override int GetHashCode()
		{
            // A null text hashes to 0, matching Equals, which compares texts only.
            if (text == null) return 0;
            return text.GetHashCode();
		}
	}
}
