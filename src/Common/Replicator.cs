/*
 * Copies and clones storage objects into a destination container. When the destination provides an
 * undo manager, the work runs inside UndoManager.JustDo with that provider; otherwise StorageUtil
 * is called directly. CopyTo copies one existing object's data onto another after null checks.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public static class Replicator
	{
		public static T MakeCopy<T>(this T src, IStorageObject dstContainer) where T : IStorageObject, IUndoManagerProvider
		{
			Validate.ArgumentNotNull(src, "src");
			Validate.ArgumentNotNull(dstContainer, "dstContainer");

			// Uses the destination's runtime type as the container type for the copy.
			return MakeCopy(src, dstContainer, dstContainer.GetType());
		}

		public static T MakeCopy<T>(T src, IStorageObject dstContainer, Type dstContainerType) where T : IStorageObject, IUndoManagerProvider
		{
			Validate.ArgumentNotNull(src, "src");

			T clone = default(T);
			if(dstContainer is IUndoManagerProvider)
			{
				// The lambda assigns the local clone, which is returned after JustDo returns.
				UndoManager.JustDo((IUndoManagerProvider) dstContainer, () => clone = StorageUtil.MakeCopy(src, dstContainer, dstContainerType));
			}
			else
			{
				clone = StorageUtil.MakeCopy(src, dstContainer, dstContainerType);
			}			
			return clone;
		}

		public static T MakeClone<T>(T src, IStorageObject dstContainer) where T : class, IStorageObject, IUndoManagerProvider
		{
			if (src == null)
				throw new ArgumentNullException("src");

			if (dstContainer == null)
				throw new ArgumentNullException("dstContainer");

			T clone = default(T);
			if (dstContainer is IUndoManagerProvider)
			{
				// Same pattern as MakeCopy but calls StorageUtil.MakeClone, with the container
				// type taken from dstContainer.
				UndoManager.JustDo((IUndoManagerProvider)dstContainer, () => clone = StorageUtil.MakeClone(src, dstContainer, dstContainer.GetType()));
			}
			else
			{
				clone = StorageUtil.MakeClone(src, dstContainer, dstContainer.GetType());
			}
			return clone;
		}

		public static void CopyTo<T>(T src, T dst) where T : class, IStorageObject
		{
			if (src == null)
				throw new ArgumentNullException("src");

			if (dst == null)
				throw new ArgumentNullException("dst");

			StorageUtil.CopyTo(src, dst);
		}
	}
}
