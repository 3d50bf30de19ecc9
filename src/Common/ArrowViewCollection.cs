/*
 * A List of ArrowView with an extra object indexer. A boxed int key is used as a position; any
 * other key is matched against each view's Object by reference, so an equal but separate value is
 * not found and the indexer returns null.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.Common
{
	public class ArrowViewCollection : List<ArrowView>
	{
		public ArrowViewCollection()
			: base()
		{
		}

		public ArrowViewCollection(int capacity)
			: base(capacity)
		{
		}

		public ArrowView this[object obj]
		{
			get
			{
				ArrowView result = null;
				if (obj is int)
					result = base[(int)obj];
				else
				{
					foreach (ArrowView arrow in this)
					{
						if (arrow.Object == obj)
						{
							result = arrow;
							break;
						}
					}
				}
				return result;
			}
		}
	}
}
