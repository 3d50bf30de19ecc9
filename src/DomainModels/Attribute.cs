using System;
using System.Collections.Generic;
using System.ComponentModel;
using NLog;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.DomainModels
{
	/// <summary>
	/// A module's domain model: its entities, associations and names in use.
	/// </summary>
	public interface IDomainModel : IDocument, IStorageUnit, IHasUsages, IDocumentedObject
	{
		Core.IModule Container { get; }

		IList<IEntity> Entities { get; }
		IEnumerable<IAssociation> Associations { get; }
		/// <summary>
		/// Associations listed apart from Associations.
		/// </summary>
		IEnumerable<IAssociation> CrossAssociations { get; }
		bool Editable { get; }
		void AddEntity(IEntity entity);
		void AddAssociation(Association association);
		void AddCrossAssociation(CrossAssociation crossAssociation);
		List<IAssociation> AssociationsByName(string assocName);
		/// <summary>
		/// Returns a name not yet used, built from prefix.
		/// </summary>
		string UniqueEntityName(string prefix = "Entity", bool allowNameCapture = false);
		/// <summary>
		/// Builds an association name from the two entity names that does not clash.
		/// </summary>
		string UniqueAssociationName(string parentName, string childName, bool allowNameCapture = false);
		string UniqueAssociationName(string suggestedName, bool allowNameCapture = false);
		IEnumerable<string> GetExistingNames();
		bool IsNameInUse(string name);
		/// <summary>
		/// updateSecurity also refreshes security when true.
		/// </summary>
		void RaiseApiChanged(bool updateSecurity = false);
	}

	/// <summary>
	/// Description texts are what users see for DateTime and Enum.
	/// </summary>
	public enum AttributeType
	{
		AutoNumber,
		Binary,
		Boolean,
		Currency,
		[Description("Date and Time")]
		DateTime,
		[Description("Enumeration")]
		Enum,
		Float,
		HashString,
		Integer,
		Long,
		String
	}

	/// <summary>
	/// If a document object is an attribute, then is has after all steps are taken a name and type. "Attr" is an interface that has something
	/// that is a name and a narrow set of types. There are a bunch of implementers depending on the type that is chosen.
	/// </summary>
	[UINameAttribute("Attribute")]
	public interface IAttr : IDocumentedObject, IHasCheck, INamedDocumentObject, IIdentifiable
	{
		/// <summary>
		/// Guid that identifies the attribute.
		/// </summary>
		Guid Guid { get; set; }
		
		new AttributeIdentifier Identifier { get; }

		IEntity Container { get; }
		/// <summary>
		/// Name including the owning entity.
		/// </summary>
		string FullName { get; }
		/// <summary>
		/// This is the most specific type this interface supports
		/// </summary>
		AttributeType Type { get; }
		string NameAndType { get; }
		/// <summary>
		/// The value type that holds the stored or calculated value.
		/// </summary>
		ValueType Value { get; }
		string GridType { get; }
		/// <summary>
		/// Maximum length of the value.
		/// </summary>
		int Length { get; }
		/// <summary>
		/// Applies to enumeration attributes.
		/// </summary>
		EnumerationIdentifier EnumerationId { get; }
		bool IsNumeric { get; }
		bool IsDecimal { get; }
		/// <summary>
		/// True when the value comes from a microflow instead of being stored.
		/// </summary>
		bool IsCalculated { get; }
		[Zenranix.Modeler.Utility.OldStyle("Use IsCalculated or cast Value")]
		MicroflowIdentifier MicroflowId { get; }

		/// <summary>
		/// Checks whether the enumeration has a value with this name.
		/// </summary>
		bool HasEnumerationValue(string enumValueName);
		IEnumerable<EnumerationValue> GetEnumerationValues();
		/// <summary>
		/// The result explains why writing is not allowed when it fails.
		/// </summary>
		Result CanWrite();
		
		/// <summary>
		/// If the attribute is set to 'stored value' but the default value is not set then set it to the internal default value, if the attribute is an enumeration but the default value is not actually in the enumeration then we also fix it
		/// </summary>
		void FixDefaultValue();
		/// <summary>
		/// This is the *default value*, not the default *value* (for that you have to cast). Should not be used anymore. In future versions this method will be removed.
		/// </summary>
		string GetDefaultValue();
		/// <summary>
		/// Don't set or get the default value through this method or property, cast this interface to ValueType, set the value there, and call FixDefaultValue when you are done
		/// </summary>
		/// <param name="value"></param>
		void SetDefaultValue(string value);
		
	}
}
