/*
 * A List of ObjectView whose object indexer uses a boxed int as a position and otherwise returns
 * the first view whose Object is equal by Object.Equals, or null. Unlike ArrowViewCollection, it
 * matches equal values and not only the same reference.
 */
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Common
{
	public class ObjectViewCollection : List<ObjectView>
	{
		public ObjectViewCollection()
			: base()
		{
		}

		public ObjectViewCollection(int capacity)
			: base(capacity)
		{
		}

		public ObjectView this[object obj]
		{
			get 
			{
				if (obj is int)
					return base[(int)obj];
				return Find(delegate(ObjectView objectView)
					{
						return Object.Equals(objectView.Object, obj);
					});
			}
		}
	}
}
