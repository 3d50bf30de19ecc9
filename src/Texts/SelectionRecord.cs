/*
 * A selectable grid row: the tag, image and name are fixed at construction, while Checked starts
 * false and can be changed by the grid or by the select-all box.
 */
#region Using
using System.Drawing;
#endregion

namespace Zenranix.Modeler.Texts
{
	internal class SelectionRecord<T>
	{
		#region Properties
		public T Tag { get; private set; }
		public bool Checked { get; set; }
		public Image Image { get; private set; }
		public string Name { get; private set; }
		#endregion

		#region Methods
		public SelectionRecord(T tag, Image image, string name)
		{
			Tag = tag;
			Checked = false;
			Image = image;
			Name = name;
		}
		#endregion
	}
}
