/*
 * Helpers for microflow objects that produce variables. GetVariableDefinition gives a
 * VariableDefinition view of an object's output variable, and StaticDragDraw draws the variable's
 * name and type centered under the object's rectangle. VariableDefinition pairs a fixed data type
 * with a name pointer, so a rename made through it reaches the owning object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	static class VariableSourceUtil
	{
		[CanBeNull]
		public static VariableDefinition GetVariableDefinition(this object obj)
		{
			IVariableSource source = obj as IVariableSource;
			if (source != null)
			{
				return VariableDefinition.New(
					PointerUtil.New(() => source.VariableName, v => source.VariableName = v),
					source.VariableDataType
				);
			}
			return (obj as IMaybeVariableSource)?.Variable;
		}

		static readonly Font captionFont = new Font("Verdana", 8);
		static readonly Brush captionBrush = Brushes.Black;
		static readonly Font valueFont = new Font("Verdana", 7);
		static readonly Brush valueBrush = new SolidBrush(Color.FromArgb(30, 120, 175));
		/// <summary>
		/// The gap in pixels between the bottom of the rectangle and the name text.
		/// </summary>
		public static int PADDING = 5;

		internal static void StaticDragDraw(Graphics g, Rectangle objRect, VariableDefinition variable)
		{
			StaticDragDraw(g, objRect, variable.Name, variable.DataType);
		}

		/// <summary>
		/// Example: with a rectangle bottom of 100, a middle X of 50 and a name 40 wide, the name
		/// is drawn at (30, 105). The type line is centered the same way and placed directly under
		/// the name at the name's height.
		/// </summary>
		internal static void StaticDragDraw(Graphics g, Rectangle objRect, string name, DataType type)
		{
			if (type.Kind == DataTypeKind.Void)
			{
				// For void variables, don't draw anything.
				return;
			}
			Point objMiddlePoint = Util.GetMiddlePoint(objRect);

			// draw name
			var nameSize = g.MeasureString(name, captionFont).ToSize();
			var namePoint = new Point(objMiddlePoint.X - (nameSize.Width / 2), objRect.Bottom + PADDING);
			g.DrawString(name, captionFont, captionBrush, namePoint);

			// draw variable info
			string valueString = type.ToString(false);
			Size valueSize = g.MeasureString(valueString, valueFont).ToSize();
			Point valPoint = new Point(objMiddlePoint.X - (valueSize.Width / 2), namePoint.Y + nameSize.Height);
			g.DrawString(valueString, valueFont, valueBrush, valPoint);

		}
	}

	/// <summary>
	/// Variable identifier that can be changed.
	/// Semantically, this is <code>F{string name, DataType}</code>, 
	/// where <code>F : string, DataType -> IVariableDefinition</code>
	/// is a factory method (as returned by 
	/// <code>VariableDefinition.New</code>).
	/// </summary>
	public class VariableDefinition
	{
		private readonly DataType dataType;
		private readonly Pointer<string> namePointer;

		/// <summary>
		/// Returns null for a null or empty name, so callers must be ready for null.
		/// </summary>
		public static VariableDefinition New(Pointer<string> namePointer, DataType type)
		{
			if (!string.IsNullOrEmpty(namePointer.Get()))
			{
				return new VariableDefinition(namePointer, type);
			}
			else
			{
				return null;
			}
		}

		public VariableDefinition(Pointer<string> namePointer, DataType dataType)
		{
			this.dataType = dataType;
			this.namePointer = namePointer;
		}

		public DataType DataType { get { return dataType; } }

		/// <summary>
		/// Each read and write goes through the pointer; the definition keeps no copy of the name.
		/// </summary>
		public string Name { get { return namePointer.Get(); } set { namePointer.Set(value); } }

		public Pointer<string> NamePointer { get { return namePointer; } }
	}
}
