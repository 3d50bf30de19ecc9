using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// A named, optionally illustrated group of toolbox tools.
	/// </summary>
	public class ToolboxCategory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ToolboxCategory"/> class.
		/// </summary>
		/// <param name="caption">The caption.</param>
		/// <param name="image">The image.</param>
		public ToolboxCategory(string caption, Image image)
		{
			Caption = caption;
			Image = image;
			// The list starts empty rather than null, so callers can add tools right away.
			Tools = new List<ToolboxTool>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolboxCategory"/> class.
		/// </summary>
		/// <param name="caption">The caption.</param>
		public ToolboxCategory(string caption)
			: this(caption, null)
		{
		}

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption { get; private set; }

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <value>The image.</value>
		public Image Image { get; private set; }

		/// <summary>
		/// Gets the tools.
		/// </summary>
		/// <value>The tools.</value>
		public List<ToolboxTool> Tools { get; private set; }
	}
}
