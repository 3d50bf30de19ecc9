/*
 * Implements IStorageUI by passing the project, the transaction flag and the action straight to
 * the static StorageUI.DatabaseDoInForeground.
 */
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Operations
{
	public class StorageUIAdapter : IStorageUI
	{
		public void DatabaseDoInForeground(IProject project, bool useTransaction, Action<IDatabase> action)
		{
			StorageUI.DatabaseDoInForeground(project, useTransaction, action);
		}
	}
}
