/*
 * Detects changed model units by comparing per-unit hash strings keyed by unit Guid, read from the
 * project database through the storage UI. TakeSnapshot stores a baseline, and CalculateChanges
 * fills Changes with units that were removed, whose hash differs, or that are new; it returns
 * false with Changes empty when no baseline exists or the database read fails.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;
using NLog;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{

	public class ModelSnapshot : IModelSnapshot
	{
		private readonly IStorageUI storageUI;

		private Dictionary<Guid, string> previousUnitHashes;

		internal ModelSnapshot(IStorageUI storageUI)
		{
			this.storageUI = storageUI;
			Changes = new HashSet<Guid>();
		}

		public HashSet<Guid> Changes { get; private set; }

		internal Dictionary<Guid, string> GetUnitHashes()
		{
			return previousUnitHashes;
		}

		public bool TakeSnapshot(IProject project, IProgressInfo info = null)
		{
			previousUnitHashes = RetrieveUnitHashes(project);
			return previousUnitHashes != null;
		}

		public void Reset()
		{
			previousUnitHashes = null;
			Changes.Clear();
		}

		public bool CalculateChanges(IProject project, IProgressInfo info = null)
		{
			Changes.Clear();
			if (previousUnitHashes == null)
			{
				return false;
			}

			var unitHashes = RetrieveUnitHashes(project);
			if (unitHashes == null)
			{
				return false;
			}

			// The baseline itself is left unchanged by this comparison.
			foreach (KeyValuePair<Guid, string> singleUnitHash in previousUnitHashes)
			{
				if(!unitHashes.ContainsKey(singleUnitHash.Key))
				{
					Changes.Add(singleUnitHash.Key);
				}
				else if (unitHashes[singleUnitHash.Key] != singleUnitHash.Value)
				{
					Changes.Add(singleUnitHash.Key);
				}
			}

			foreach (KeyValuePair<Guid, string> singleUnitHash in unitHashes) 
			{
				if (!previousUnitHashes.ContainsKey(singleUnitHash.Key))
				{
					Changes.Add(singleUnitHash.Key);
				}
			}
			return true;
		}

		[CanBeNull]
		private Dictionary<Guid, string> RetrieveUnitHashes(IProject project)
		{
			Dictionary<Guid, string> unitHashes = null;
			try
			{
				// If the callback never runs, unitHashes stays null and is treated as a failed
				// read.
				storageUI.DatabaseDoInForeground(project, false, db => { unitHashes = db.RetrieveUnitHashes(); });
			}
			catch (Exception e)
			{
				// Read errors are logged and reported as null rather than propagated.
				logger.Value.ErrorException("An error occurred while trying to retrieve the unit hashes.", e);
				unitHashes = null;
			}

			return unitHashes;
		}

		private static readonly Lazy<Logger> logger = new Lazy<Logger>(LogManager.GetCurrentClassLogger);
	}
}
