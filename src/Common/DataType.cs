/*
 * Represents a data type as an immutable value. It holds a kind, plus an enumeration identifier
 * for enumerations or an entity identifier for objects and lists, and the context used to resolve
 * those identifiers. The private constructors enforce which identifier goes with which kind.
 * Simple kinds are shared instances created by the static constructor. ToStorage and FromStorage
 * turn a type into a string and back, and equality compares kind and identifiers but not the
 * context. CanBeUsedAs decides assignment compatibility, resolving entities through the context
 * for objects and lists.
 */
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// An immutable representation of a data type that describes a kind of value that can for instance be stored
	/// in the database or returned from a microflow.
	/// </summary>
	/// <remarks>
	/// The data type can either be a simple type of a fixed kind (e.g. integer), or a complex type that points to
	/// a certain enumeration or entity type.<br />
	/// The only way to create an instance of <see cref="DataType"/> is using one of the provided static creator methods.
	/// To test the kind of type, use the appropriate Is*-property.
	/// </remarks>
	[TypeConverter(typeof(DataTypeTypeConverter))]
	public struct DataType
	{
		public const string UNKNOWN_TYPE = "(Not set)";
		public const string NULL_VALUE = "(empty)";
		public const string TRUE_VALUE = "true";
		public const string FALSE_VALUE = "false";

		private readonly IHasContext context;
		private readonly DataTypeKind kind;
		private readonly EnumerationIdentifier enumerationId;
		private readonly EntityIdentifier entityId;

		/// <summary>
		/// Only simple kinds come through here, so their context and both identifiers stay null;
		/// referencing kinds must use one of the other two constructors.
		/// </summary>
		private DataType(DataTypeKind kind)
		{
			if (kind == DataTypeKind.Enumeration || kind == DataTypeKind.Object || kind == DataTypeKind.List)
				throw new ArgumentException("type cannot be Object, List or Enumeration when no identifier is specified");
			this.context = null;
			this.kind = kind;
			this.enumerationId = null;
			this.entityId = null;
		}

		private DataType(IHasContext context, EnumerationIdentifier enumerationId)
		{
			if (enumerationId == null)
				throw new ArgumentNullException("enumerationId");
			this.context = context;
			this.kind = DataTypeKind.Enumeration;
			this.enumerationId = enumerationId;
			this.entityId = null;
		}

		private DataType(IHasContext context, EntityIdentifier entityId, bool isList)
		{
			if (entityId == null)
				throw new ArgumentNullException("entityId");
			this.context = context;
			this.kind = isList ? DataTypeKind.List : DataTypeKind.Object;
			this.enumerationId = null;
			this.entityId = entityId;
		}

		/// <summary>
		/// Each simple kind gets one shared instance, so the static properties below are always set
		/// before any member is used.
		/// </summary>
		static DataType()
		{
			DataType.Unknown = new DataType(DataTypeKind.Unknown);
			DataType.Empty = new DataType(DataTypeKind.Empty);
			DataType.Void = new DataType(DataTypeKind.Void);
			DataType.Boolean = new DataType(DataTypeKind.Boolean);
			DataType.Binary = new DataType(DataTypeKind.Binary);
			DataType.Integer = new DataType(DataTypeKind.Integer);
			DataType.IntegerRange = new DataType(DataTypeKind.IntegerRange);
			DataType.Float = new DataType(DataTypeKind.Float);
			DataType.FloatRange = new DataType(DataTypeKind.FloatRange);
			DataType.DateTime = new DataType(DataTypeKind.DateTime);
			DataType.DateTimeRange = new DataType(DataTypeKind.DateTimeRange);
			DataType.String = new DataType(DataTypeKind.String);
		}

		#region Kind application

		public IHasContext Context
		{
			get { return context; }
		}

		public DataTypeKind Kind
		{
			get { return kind; }
		}

		public EnumerationIdentifier EnumerationId
		{
			get { return enumerationId; }
		}

		public Enumeration Enumeration
		{
			// Resolution goes through the stored context, so the same identifier can resolve
			// differently for types created with different contexts.
			get { return enumerationId.ApplyResolve<Enumeration>(context); }
		}

		public EntityIdentifier EntityId
		{
			get { return entityId; }
		}

		public IEntity Entity
		{
			get { return entityId.ApplyResolve<IEntity>(context); }
		}

		public bool IsKnown
		{
			get { return kind != DataTypeKind.Unknown; }
		}

		public bool IsUnknown
		{
			get { return kind == DataTypeKind.Unknown; }
		}

		public bool IsEmpty
		{
			get { return kind == DataTypeKind.Empty; }
		}

		public bool IsBoolean
		{
			get { return kind == DataTypeKind.Boolean; }
		}

		public bool IsBinary
		{
			get { return kind == DataTypeKind.Binary; }
		}

		public bool IsVoid
		{
			get { return kind == DataTypeKind.Void; }
		}

		public bool IsValue
		{
			// Empty counts as a value; only Void and Unknown do not.
			get { return !IsVoid && !IsUnknown; }
		}

		public bool IsPrimitive
		{
			// Enumeration counts as primitive, while Empty, Void, Unknown, the range kinds,
			// objects and lists do not.
			get { return kind == DataTypeKind.Boolean || kind == DataTypeKind.Binary || kind == DataTypeKind.Integer || kind == DataTypeKind.Float || kind == DataTypeKind.DateTime || kind == DataTypeKind.String || kind == DataTypeKind.Enumeration; }
		}

		public bool IsRange
		{
			get { return kind == DataTypeKind.IntegerRange || kind == DataTypeKind.FloatRange || kind == DataTypeKind.DateTimeRange; }
		}

		public bool IsEnumeration
		{
			get { return kind == DataTypeKind.Enumeration; }
		}

		public bool IsObjectOrList
		{
			get { return kind == DataTypeKind.Object || kind == DataTypeKind.List; }
		}

		public bool IsObject
		{
			get { return kind == DataTypeKind.Object; }
		}

		public bool IsList
		{
			get { return kind == DataTypeKind.List; }
		}

		public bool CanBeEmpty
		{
			// Boolean is the only kind that rejects an empty value; CanBeUsedAs relies on this for
			// the Empty kind.
			get { return kind != DataTypeKind.Boolean; }
		}

		#endregion

		#region Single-period data types

		public static DataType Unknown { get; private set; }
		public static DataType Empty { get; private set; }
		public static DataType Void { get; private set; }
		public static DataType Boolean { get; private set; }
		public static DataType Binary { get; private set; }
		public static DataType Integer { get; private set; }
		public static DataType IntegerRange { get; private set; }
		public static DataType Float { get; private set; }
		public static DataType FloatRange { get; private set; }
		public static DataType DateTime { get; private set; }
		public static DataType DateTimeRange { get; private set; }
		public static DataType String { get; private set; }

		#endregion

		#region Creation

		public static DataType FromEnumerationId(EnumerationIdentifier enumerationId, IHasContext context)
		{
			return new DataType(context, enumerationId);
		}

		public static DataType FromEnumeration(Enumeration enumeration)
		{
			// The enumeration itself serves as the resolution context.
			return new DataType(enumeration, enumeration.Identifier);
		}

		public static DataType Object(EntityIdentifier entityId, IHasContext context)
		{
			return new DataType(context, entityId, false);
		}

		public static DataType Object(IEntity entity)
		{
			return new DataType(entity, entity.Identifier, false);
		}

		public static DataType List(EntityIdentifier entityId, IHasContext context)
		{
			return new DataType(context, entityId, true);
		}

		public static DataType List(IEntity entity)
		{
			return new DataType(entity, entity.Identifier, true);
		}

		/// <summary>
		/// A null attribute gives Unknown. Currency maps to Float; AutoNumber and Long map to
		/// Integer; HashString maps to String. An enum attribute without an enumeration gives
		/// Unknown, and the attribute becomes the resolution context.
		/// </summary>
		public static DataType FromAttribute(IAttr attribute)
		{
			if (attribute == null)
				return Unknown;

			switch (attribute.Type)
			{
				case AttributeType.Boolean:
					return Boolean;
				case AttributeType.DateTime:
					return DateTime;
				case AttributeType.Currency:
				case AttributeType.Float:
					return Float;
				case AttributeType.Enum:
					return attribute.EnumerationId != null
						? DataType.FromEnumerationId(attribute.EnumerationId, attribute)
						: Unknown;
				case AttributeType.AutoNumber:
				case AttributeType.Integer:
				case AttributeType.Long:
					return Integer;
				case AttributeType.HashString:
				case AttributeType.String:
					return String;
				case AttributeType.Binary:
					return Binary;
			}

			// Reached only for attribute types that no case above handles.
			throw new InvalidOperationException("Unknown attribute type '" + attribute.Type + "'.");
		}

		public static DataType FromDataType(DataType other)
		{
			// Builds a new instance by writing the type to its storage text and parsing it back
			// with the same context, so the identifiers are freshly parsed rather than shared.
			return FromStorage(other.ToStorage(), other.context);
		}

		/// <summary>
		/// Maps each range kind to its element kind, for example IntegerRange to Integer; every
		/// other kind comes back unchanged.
		/// </summary>
		public static DataTypeKind FromRangeKind(DataTypeKind kind)
		{
			//convert from rangeKind to non rangeKind
			if (kind == DataTypeKind.IntegerRange)
				return DataTypeKind.Integer;
			if (kind == DataTypeKind.FloatRange)
				return DataTypeKind.Float;
			if (kind == DataTypeKind.DateTimeRange)
				return DataTypeKind.DateTime;
			return kind;
		}
		#endregion

		#region Structural equality

		/// <summary>
		/// Context is ignored, so two object types for the same entity identifier are equal even
		/// when created with different contexts.
		/// </summary>
		public bool Equals(DataType other)
		{
			if (kind != other.kind)
				return false;
			if (!Equals(entityId, other.entityId))
				return false;
			if (!Equals(enumerationId, other.enumerationId))
				return false;
			return true;
		}

		public static bool operator ==(DataType left, DataType right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(DataType left, DataType right)
		{
			return !left.Equals(right);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is DataType))
				return false;

			DataType other = (DataType)obj;
			return Equals(other);
		}

		public override int GetHashCode()
		{
			// Uses the same fields as Equals, XOR-ing in whichever identifiers are set, so equal
			// values always hash alike.
			int res = kind.GetHashCode();
			if (entityId != null)
				res ^= entityId.GetHashCode();
			if (enumerationId != null)
				res ^= enumerationId.GetHashCode();
			return res;
		}
		#endregion

		#region Tools
		[ToStorage]
		public string ToStorage()
		{
			// Enumerations get a '#' prefix, lists are wrapped in brackets, objects are the bare
			// entity identifier, and simple kinds use the kind's name; FromStorage relies on
			// exactly these shapes.
			switch (kind)
			{
				case DataTypeKind.Enumeration:
					return string.Format("#{0}", enumerationId);
				case DataTypeKind.Object:
					return entityId.ToString();
				case DataTypeKind.List:
					return string.Format("[{0}]", entityId);
				default:
					return kind.ToString();
			}
		}

		[FromStorage]
		public static DataType FromStorage(string text, object container)
		{
			if (string.IsNullOrEmpty(text))
				throw new ArgumentException("text cannot be null or empty");

			// A container that is not an IHasContext throws here; simple kinds ignore the context
			// anyway.
			IHasContext context = (IHasContext)container;
			if (text[0] == '#')
			{ //enumeration
				return new DataType(context, EnumerationIdentifier.FromString(text.Substring(1)));
			}
			if (text[0] == '[' && text[text.Length - 1] == ']')
			{//list of entity
				return new DataType(context, EntityIdentifier.FromString(text.Substring(1, text.Length - 2)), true);
			}
			// An unmarked string is taken as an object type when it contains a dot; otherwise it
			// must be a kind name.
			if (text.Contains(".")) //entity not starting with '['
			{
				return new DataType(context, EntityIdentifier.FromString(text), false);
			}
			// Unrecognised text makes Enum.Parse throw. The texts "Enumeration", "Object" and
			// "List" parse as kinds but are then rejected by the constructor with an
			// ArgumentException.
			return new DataType((DataTypeKind)Enum.Parse(typeof(DataTypeKind), text));
		}

		#region Helpers

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "It doesn't really contain a type name. What are the odds?")]
		public override string ToString()
		{
			return ToString(true);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "It doesn't really contain a type name. What are the odds?")]
		public string ToString(bool showModuleNames)
		{
			switch (kind)
			{
				case DataTypeKind.Enumeration:
					return string.Format("Enumeration {0}", showModuleNames ? enumerationId.ToString() : enumerationId.Name);
				case DataTypeKind.Object:
					return showModuleNames ? entityId.ToString() : entityId.Name;
				case DataTypeKind.List:
					return string.Format("List of {0}", showModuleNames ? entityId.ToString() : entityId.Name);
				default:
					return kind.GetCaption();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is also checked in IsObjectOrList, it just doesn't detect that.")]
		public string ToParameterName()
		{
			if (IsObjectOrList)
			{
				string name = EntityId.Name;
				if (IsList)
					name += "List";
				return name;
			}
			return Kind.ToString()[0].ToString();
		}
		#endregion
		#endregion

		#region Application

		/// <summary>
		/// Rules apply in order. Unknown fits anything. Empty fits anything except Boolean. A Float
		/// slot takes Integer or Float, so Integer fits Float but Float does not fit Integer. After
		/// that the kinds must match and enumerations must have equal identifiers. Objects and
		/// lists must be a specialization of the expected entity, which is treated as fitting when
		/// either entity fails to resolve.
		/// </summary>
		public bool CanBeUsedAs(DataType expectedType)
		{
			if (IsUnknown)
				return true; //consider unknown types as a placeholder that can have any value
			if (IsEmpty && expectedType.CanBeEmpty)
				return true;
			if (expectedType.kind == DataTypeKind.Float)
				return kind == DataTypeKind.Integer || kind == DataTypeKind.Float;
			if (kind != expectedType.kind)
				return false;
			if (kind == DataTypeKind.Enumeration)
			{
				return this.EnumerationId.Equals(expectedType.EnumerationId);
			}
			if (kind == DataTypeKind.Object || kind == DataTypeKind.List)
			{
				// Both entities are resolved through this instance's context, not the expected
				// type's context.
				var myEntity = this.entityId.Resolve<IEntity>(context);
				var otherEntity = expectedType.entityId.Resolve<IEntity>(context);
				if (myEntity != null && otherEntity != null)
				{
					return myEntity.IsSpecializationOf(otherEntity);
				}
			}
			return true;
		}

		/// <summary>
		/// Instance-level counterpart of FromRangeKind that returns the shared simple instance.
		/// </summary>
		public DataType ToSingle()
		{
			switch (this.Kind)
			{
				case DataTypeKind.DateTimeRange:
					return DataType.DateTime;
				case DataTypeKind.FloatRange:
					return DataType.Float;
				case DataTypeKind.IntegerRange:
					return DataType.Integer;
				default:
					return this;
			}
		}
		#endregion

		/// <summary>
		/// Passes both identifiers along; whatever the kind, at least one of them is null.
		/// </summary>
		public void CollectUsages(IDocumentObject obj, Usages usages, string propertyName = "")
		{
			usages.AddUsage(obj, enumerationId, propertyName);
			usages.AddUsage(obj, entityId, propertyName);
		}
	}
}
