/*
 * Drop-target contract: Accepts answers with a Result for an object, and Drop places an object at
 * a point.
 */
using System.Drawing;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public interface IDragDropTarget
	{
		Result Accepts(object obj);
		void Drop(object obj, Point location);
	}
}
