/*
 * Runs a database action in the foreground for a project, with or without a transaction, and lists
 * the possible load outcomes.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.Operations
{
	public interface IStorageUI
	{
		void DatabaseDoInForeground(IProject project, bool useTransaction, System.Action<IDatabase> action);
	}

	enum LoadResultStatus
	{
		Success,
		Cancelled,
		Error
	}
}
