/*
 * Base for named references to model objects. An identifier holds a mutable name and raises
 * Changed only when the name really changes. It equals another identifier when the runtime types
 * and names match, and it prints as the dot-joined names of its identifier chain. ToStorage writes
 * that dotted text and FromString reads it back, so storage round-trips as long as no name
 * contains a dot. Subclasses supply the lookup in ResolveUntypedUncached and the target type in
 * ResolvedType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	[DebuggerDisplay("{DebuggerDisplay, nq}")]
	public abstract class Identifier : IIdentifier
	{
		private string name;
		private event Action ChangedAction;

		public virtual event Action Changed
		{
			add { ChangedAction += value; }
			remove { ChangedAction -= value; }
		}

		protected Identifier(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Rebuilds an identifier chain from dotted text. For example, "MyModule.Customer" with the
		/// single parent type ModuleIdentifier splits into 2 parts. It first builds
		/// ModuleIdentifier("MyModule") through a (string) constructor, then T(moduleId,
		/// "Customer") through a (parent type, string) constructor. Empty text yields null, and a
		/// part count other than parentTypes.Length + 1 throws FormatException.
		/// </summary>
		protected static T FromString<T>(string text, params Type[] parentTypes) where T : Identifier
		{
			if (text == "") return null;

			var type = typeof(T);
			string[] split = text.Split('.');
			if (split.Length != parentTypes.Length + 1) throw new FormatException(string.Format("The text '{0}' is not a valid {1}.", text, type.Name));

			Identifier id = null;
			for (int i = 0; i <= parentTypes.Length; i++)
			{
				var objType = i < parentTypes.Length ? parentTypes[i] : type;

				if (id == null)
					id = (Identifier)TypeUtil.InvokeConstructor(objType, new [] { typeof(string) }, split[i]);
				else
					id = (Identifier)TypeUtil.InvokeConstructor(objType, new[] { id.GetType(), typeof(string) }, id, split[i]);
			}
			
			return (T)id;
		}
		
		public string Name
		{
			get { return name; }
			set
			{
				if (name != value)
				{
					name = value;

					if (ChangedAction != null)
						ChangedAction();
				}
			}
		}

		[UINameProperty]
		public string FullName
		{
			get
			{
				return GetAllIdentifiers().Select(i => i.Name).Separated(".");
			}
		}

		public virtual void MakeIdenticalTo(IIdentifier newIdentifier)
		{
			Name = newIdentifier.Name;
		}

		public virtual IEnumerable<IIdentifier> GetAllIdentifiers()
		{
			yield return this;
		}
		
		#region Equality Members
		/// <summary>
		/// Only the runtime type and Name are compared here; IdentifierWithParent adds the parent
		/// on top of this check.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;

			var other = (Identifier) obj;
			return Equals(Name, other.Name);
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public static bool operator ==(Identifier left, Identifier right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(Identifier left, Identifier right)
		{
			return !(left == right);
		}
		#endregion

		public abstract Result<INamedObject> ResolveUntypedUncached(IHasContext context);

		public override string ToString()
		{
			return FullName;
		}

		[ToStorage]
		public string ToStorage()
		{
			return FullName;
		}

		public virtual string DebuggerDisplay
		{
			get { return string.Format("{0} ({1})", string.IsNullOrEmpty(Name) ? "[noname]" : Name, GetType().Name.Replace("Identifier", ""));  }
		}

		public abstract Type ResolvedType { get; }
	}
}
