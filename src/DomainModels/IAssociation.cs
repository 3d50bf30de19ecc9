using System;
using System.ComponentModel;
using System.Linq;
using NLog;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	/// <summary>
	/// Direction of an association relative to its parent entity.
	/// </summary>
	public enum AssociationDirection
	{
		Normal,
		Reversed,
		Both
	}

	/// <summary>
	/// Flags enum: values are 1 and 2 so they can be combined bitwise; no member is zero.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(Modeler.Common.MxEnumConverter))]
	public enum AssociationType
	{
		Reference = 1,
		[Description("Reference set")]
		ReferenceSet = 2
	}

	/// <summary>
	/// Default leaves ownership to the domain model; Both gives it to both sides.
	/// </summary>
	public enum AssociationOwner
	{
		Default,
		Both
	}

	public interface IAssociation : IDocumentedObject, INamedDocumentObject, IIdentifiable
	{
		Guid Guid { get; set; }

		new AssociationIdentifier Identifier { get; }

		/// <summary>
		/// Parent is one end; ChildEntity is the other.
		/// </summary>
		IEntity Parent { get; }
		new IDomainModel Container { get; }
		bool Persistable { get; }

		AssociationType Type { get; set; }

		/// <summary>
		/// Determines the owner of an association:
		/// both or default (determined by domainmodel)
		/// </summary>
		AssociationOwner Owner { get; set; }

		/// <summary>
		/// Returns the entity on the other side of the association relative to the passed entity
		/// </summary>
		IEntity OtherSide(IEntity entity);
		/// <summary>
		/// Like OtherSide but returns the identifier instead of resolving the entity.
		/// </summary>
		Identifier<IEntity> OtherSideIdentifier(IEntity entity);

		IEntity ChildEntity { get; }
		Identifier<IEntity> ChildIdentifier { get; }

		AssociationDeleteBehavior DeleteBehavior { get; }

		/// <summary>
		/// The data type depends on the side the association is seen from.
		/// </summary>
		DataType GetDataType(IEntity from);
		string NameAndType(IEntity from);
		bool Rename(ActionMode mode, string newName);
		void Delete();
		bool Edit();
	}
}
