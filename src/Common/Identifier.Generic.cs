/*
 * Adds a typed layer over the untyped Identifier. ResolveUncached runs the subclass's untyped
 * lookup and then checks that the object found is a TIdentifiable. IsValid asks the cached untyped
 * resolver whether anything is found. VerifySingle turns a list of name matches into exactly one
 * result or an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	[TypeConverter(typeof(IdentifierConverter))]
	[DebuggerDisplay("{DebuggerDisplay, nq}")]
	public abstract class Identifier<TIdentifiable> : Identifier, IIdentifier<TIdentifiable> where TIdentifiable : class, INamedObject
	{
		protected Identifier(string name) : base(name)
		{
		}

		public IResult<TIdentifiable> ResolveUncached(IHasContext context)
		{
			var result1 = ResolveUntypedUncached(context);
			if (!result1.Successful) return Result.Failure<TIdentifiable>(result1.ErrorMessage);

			var resolved = result1.Value as TIdentifiable;
			if (resolved == null) return Result.Failure<TIdentifiable>("not of type {0} '{1}'", Description.Type(typeof(TIdentifiable), true), this);

			return Result.Success(resolved);
		}

		public bool IsValid(IHasContext context)
		{
			return IdentifierUtil.ResolveUntyped(this, context) != null;
		}

		/// <summary>
		/// Materialises the sequence once with ToList so that Any, Count and First do not re-run a
		/// deferred query. Zero matches and two or more matches both fail, and the messages name
		/// TIdentifiable's type rather than T.
		/// </summary>
		protected Result<T> VerifySingle<T>(IEnumerable<T> namedObjects) where T : INamedObject
		{
			namedObjects = namedObjects.ToList();
			if (!namedObjects.Any())
				return Result.Failure<T>("No {0} '{1}'", Description.Type(typeof(TIdentifiable), true), this);

			if (namedObjects.Count() > 1)
				return Result.Failure<T>("More than one {0} '{1}'", Description.Type(typeof(TIdentifiable), true), this);

			var first = namedObjects.First();
			return Result.Success(first);
		}

		public override Type ResolvedType
		{
			get { return typeof(TIdentifiable); }
		}
	}
}
