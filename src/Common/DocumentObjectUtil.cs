/*
 * Walks an object's chain of containers to find the nearest enclosing focus object or the first
 * container of a given type, or to test whether a given object is the object itself or one of its
 * containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public static class DocumentObjectUtil
	{
		public static IDocumentObject GetFocusObject(this IDocumentObject obj)
		{
			var o = obj;
			while (true)
			{
				var hasFocusAttribute = o.GetType().GetCustomAttributes(typeof(FocusObjectAttribute), true).Length > 0;
				if (hasFocusAttribute)
					return o;

				var next = o.GetUntypedContainer();
				// Stops at the top of the chain, where the container is null or the object itself,
				// and returns that topmost object even though it lacks the attribute.
				if (next == null || next == o)
					return o;

				o = next;
			}
		}

		public static T FindContaining<T>(this IDocumentObject obj)
		{
			return obj.GetAllContainers().OfType<T>().FirstOrDefault();
		}

		public static bool IsContainedBy(this IDocumentObject obj, IDocumentObject potentialContainer)
		{
			return obj.Singleton().Concat(obj.GetAllContainers()).Contains(potentialContainer);
		}

		private static IEnumerable<IDocumentObject> GetAllContainers(this IDocumentObject obj)
		{
			return obj.GetUntypedContainer().Repeat(o => o.GetUntypedContainer()).TakeWhile(o => o != null);
		}
	}
}
