using System;
using System.Drawing;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// A toolbox entry.
	/// </summary>
	public class ToolboxTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ToolboxTool"/> class.
		/// </summary>
		/// <param name="caption">The caption.</param>
		/// <param name="image">The image.</param>
		/// <param name="createObject">The create object.</param>
		public ToolboxTool(string caption, Image image, Func<object> createObject)
		{
			Image = image;
			Caption = caption;
			// CreateObject is stored and not invoked here. It produces a new object each time it
			// is called.
			CreateObject = createObject;
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <value>The image.</value>
		public Image Image { get; private set; }

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption { get; private set; }

		/// <summary>
		/// Gets the create object.
		/// </summary>
		/// <value>The create object.</value>
		public Func<object> CreateObject { get; private set; }
	}
}
