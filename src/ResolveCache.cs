using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Wintellect.PowerCollections;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler
{
	/// <summary>
	/// The resolve cache class provides a simple way to cache results of identifier resolves while it is enabled.
	/// </summary>
	public class ResolveCache
	{
		#region Singleton + Constructor

		/// <summary>
		/// Each thread has its own instance. Static initializers run only once, so the getter
		/// creates it lazily per thread.
		/// </summary>
		[ThreadStatic] private static ResolveCache instance;

		ResolveCache()
		{

		}

		/// <summary>
		/// Retrieves the current <see cref="ResolveCache"/>. Unless read after <see cref="Enable"/> has been called,
		/// resolving using it, and before <see cref="Disable"/> is called, the cache will be a stub which doesn't do caching.
		/// </summary>
		public static ResolveCache Instance
		{
			get
			{
				if (instance == null)
					instance = new ResolveCache();
				return instance;
			}
		}

		#endregion

		#region Simplified cached action handler

		/// <summary>
		/// Executes a callback with the cache enabled, without the caller having to call
		/// <see cref="Enable"/> and <see cref="Disable"/>.
		/// </summary>
		/// <remarks>
		/// <para> WARNING: only meant for short timeframes, as cached unit objects may become stale.
		/// </para>
		/// <para>
		/// If the cache is already enabled, the callback is executed using the existing cache.
		/// </para>
		/// </remarks>
		/// <param name="action">The callback to execute with the cache enabled.</param>
		[PublicAPI]
		public void CachedDo(Action action)
		{
			CachedGet(() =>
			          {	action();
				          return true;
			          });
		}

		/// <summary>
		/// Executes a callback with the cache enabled, without the caller having to call
		/// <see cref="Enable"/> and <see cref="Disable"/>. A result is returned.
		/// </summary>
		/// <remarks>
		/// <para> WARNING: only meant for short timeframes, as cached unit objects may become stale.
		/// </para>
		/// <para>
		/// If the cache is already enabled, the callback is executed using the existing cache.
		/// </para>
		/// </remarks>
		/// <param name="action">The callback to execute with the cache enabled.</param>
		[PublicAPI]
		public T CachedGet<T>(Func<T> action)
		{
			// A nested call reuses the outer cache and leaves disabling to the outer call.
			if (IsEnabled)
				return action();
			else
			{
				try
				{
					Enable();
					return action();
				}
				finally
				{
					// Runs even when the callback throws, so a failure never leaves the cache
					// enabled.
					Disable();
				}
			}
		}
		#endregion

		#region Internals

		bool IsEnabled
		{
			get { return cache != null; }
		}

		IDictionary<IIdentifier, INamedObject> cache = null;

		Wintellect.PowerCollections.MultiDictionary<IEntity, IAssociation> associationCache;
		Wintellect.PowerCollections.MultiDictionary<IEntity, IEntity> specializationCache;

		internal void Enable(IProject project = null)
		{
			// Enabling again replaces the dictionary and drops earlier entries.
			cache = new Dictionary<IIdentifier, INamedObject>();

			// Without a project the domain model caches stay as they were, and the lookups fall
			// back to their backups only if those caches are null.
			if (project != null)
				FillDomainModelCaches(project);
		}

		void FillDomainModelCaches(IProject project)
		{
			// false forbids duplicate values per key. An association whose parent is also its
			// child is therefore stored once under that entity.
			associationCache = new MultiDictionary<IEntity, IAssociation>(false);
			specializationCache = new MultiDictionary<IEntity, IEntity>(false);

			foreach (var domainModel in project.AllModules.Select(m => m.DomainModel))
			{
				foreach (var entity in domainModel.Entities)
				{
					// Each entity is filed under itself and every generalization. Looking up a
					// general entity returns all its specializations plus itself.
					foreach (var parentEntityOrSelf in entity.GeneralizationsIncludingSelf())
						specializationCache[parentEntityOrSelf].Add(entity);
				}

				foreach (var association in domainModel.Associations)
				{
					// Registered under both ends, so a lookup from either entity finds it.
					associationCache[association.Parent].Add(association);
					associationCache[association.ChildEntity].Add(association);
				}

				foreach (var association in domainModel.CrossAssociations)    
				{   
					associationCache[association.Parent].Add(association);   
					var childEntity = association.ChildEntity;   
					// A cross association's child may be null. It is then found only from its
					// parent.
					if (childEntity != null)
						associationCache[childEntity].Add(association);
				}
			}
		}

		/// <summary>
		/// Retrieves the specializations of an entity, including the entity itself.
		/// </summary>
		/// <param name="entity">Entity for which to retrieve specializations. <paramref name="backup"/> will be called if no domain model caches are filled.</param>
		public List<IEntity> GetSpecializationsIncludingSelf(IEntity entity, Func<List<IEntity>> backup)
		{
			if (specializationCache != null)
				return specializationCache[entity].ToList();
			else
				return backup();
		}

		public IEnumerable<IAssociation> GetAllAssociations(IEntity entity, Func<IEnumerable<IAssociation>> backup)
		{
			if (associationCache != null)
				return associationCache[entity];
			else
				return backup();
		}

		internal void Disable()
		{
			cache = null;
			// The domain caches are cleared too, so a later Enable without a project does not
			// reuse stale ones.
			associationCache = null;
			specializationCache = null;
		}

		public Result<INamedObject> ResolveUntyped( [NotNull] IIdentifier targetId, IHasContext context)
		{
			if (cache == null)
				return targetId.ResolveUntypedUncached(context);

			INamedObject result;
			if (cache.TryGetValue(targetId, out result))
				return Result.Success(result);

			var resolveResult = targetId.ResolveUntypedUncached(context);
			// Only successful resolves are cached. Failures are resolved again on every call.
			if (resolveResult.Successful)
				cache.Add(targetId, resolveResult.Value);
			return resolveResult;
		}

		public IResult<T> Resolve<T>([NotNull] IIdentifier<T> targetId, IHasContext context) where T : class, INamedObject
		{
			if (cache == null)
				return targetId.ResolveUncached(context);

			INamedObject result;
			// ResolveUntyped and Resolve share one dictionary, so an entry added by either serves
			// both.
			if (cache.TryGetValue(targetId, out result))
				return Result.Success((T) result);

			var resolveResult = targetId.ResolveUncached(context);
			if (resolveResult.Successful)
				cache.Add(targetId, resolveResult.Value);
			return resolveResult;
		}
		#endregion
	}
}
