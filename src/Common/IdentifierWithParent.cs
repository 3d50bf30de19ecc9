/*
 * Identifier for an object that lives inside a parent object, such as a document inside a module.
 * It keeps a required parent identifier and resolves that parent first through ResolveCache. It
 * then searches the parent's scope for exactly one object whose name is ordinally equal. The name
 * chain, equality, hash, change notification and MakeIdenticalTo all include the parent, so
 * renaming the parent changes the full name and fires the child's Changed handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public abstract class IdentifierWithParent<TIdentifier, TIdentifiable, TParent> : Identifier<TIdentifiable>
								where TIdentifier : IdentifierWithParent<TIdentifier, TIdentifiable, TParent>
								where TIdentifiable : class, INamedObject
								where TParent: class, INamedObject
	{
		private readonly Identifier<TParent> parentId;

		protected IdentifierWithParent(Identifier<TParent> parentId, string name) : base(name)
		{
			if (parentId == null)
				throw new ArgumentNullException("parentId");

			this.parentId = parentId;
		}

		public Identifier<TParent> ParentId
		{
			get { return parentId; }
		}

		public override event Action Changed
		{
			add
			{
				// Each handler is attached to both this identifier and its parent, so it runs when
				// either name changes; removal mirrors this so that both subscriptions are
				// dropped.
				base.Changed += value;
				parentId.Changed += value;
			}
			remove
			{
				base.Changed -= value;
				parentId.Changed -= value;
			}
		}

		public override void MakeIdenticalTo(IIdentifier newIdentifier)
		{
			var otherMyType = newIdentifier as IdentifierWithParent<TIdentifier, TIdentifiable, TParent>;
			if (otherMyType == null) throw new InvalidOperationException();

			base.MakeIdenticalTo(newIdentifier);
			ParentId.MakeIdenticalTo(otherMyType.ParentId);
		}

		public string ToString(IModule module)
		{
			// Returns the bare Name when this identifier's parent is the given module, e.g.
			// "Customer" inside MyModule. Otherwise, or when module is null, it returns the full
			// "MyModule.Customer".
			if (module == null || !ParentId.Equals(module.Identifier))
				return ToString();

			return Name;
		}

		#region Equality Members
		public override int GetHashCode()
		{
			return HashUtil.Combine(base.GetHashCode(), parentId.GetHashCode());
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;

			// The cast cannot fail because base.Equals has already required identical runtime
			// types.
			var other = (IdentifierWithParent<TIdentifier, TIdentifiable, TParent>)obj;
			return Equals(other.parentId, parentId);
		}
		#endregion

		public override IEnumerable<IIdentifier> GetAllIdentifiers()
		{
			foreach (IIdentifier id in parentId.GetAllIdentifiers())
			{
				yield return id;
			}
			yield return this;
		}

		public override Result<INamedObject> ResolveUntypedUncached(IHasContext context)
		{
			var parentResult = ResolveCache.Instance.Resolve(parentId, context);
			if (parentResult.Successful)
			{
				IEnumerable<TIdentifiable> namedObjects = from o in GetObjectsInSameScope(parentResult.Value) where string.CompareOrdinal(o.Name, Name) == 0 select o;
				return VerifySingle<INamedObject>(namedObjects);
			}

			return Result.Failure<INamedObject>(parentResult.Exception, parentResult.ErrorMessage);
		}

		public override string DebuggerDisplay
		{
			get { return string.Format("{0} > {1}", parentId.DebuggerDisplay, base.DebuggerDisplay); }
		}

		protected abstract IEnumerable<TIdentifiable> GetObjectsInSameScope(TParent parent);
	}
}
