using System.ComponentModel;

namespace Zenranix.Modeler.Common.FormsDocumentTemplates
{
	/// <summary>
	/// Stored under the model enum name "Forms"/"DateFormat"; renaming members changes stored
	/// values.
	/// </summary>
	[Zenranix.Modeler.Storage.ModelEnum("Forms", "DateFormat")]
	public enum DateFormat
	{
		Date,
		Time,
		/// <summary>
		/// Date and time format (obsolete)
		/// </summary>
		[Description("Date and time")]
		DateTime,
		/// <summary>
		/// Date and time format
		/// </summary>
		Custom
	}

	/// <summary>
	/// Stored as "Forms"/"EnumFormat"; shows an enumeration value as text or image.
	/// </summary>
	[Zenranix.Modeler.Storage.ModelEnum("Forms", "EnumFormat")]
	public enum EnumFormat
	{
		Text,
		Image
	}

	/// <summary>
	/// The C# name differs from the stored name "SortOrderType".
	/// </summary>
	[Zenranix.Modeler.Storage.ModelEnum("Forms", "SortOrderType")]
	public enum SortDirection
    {
		Ascending,
		/// <summary>
		/// Marked used implicitly as it may be set only through stored data.
		/// </summary>
		[Utility.UsedImplicitly]
		Descending
    }
}
