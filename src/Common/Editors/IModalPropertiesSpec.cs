using Zenranix.Modeler.Utility.Property;
using Zenranix.Modeler.Utility.UIFramework.Controls;

namespace Zenranix.Modeler.Common.Editors
{
	/// <summary>
	/// Modal version of the properties editor.
	/// </summary>
	public interface IModalPropertiesSpec : IFormsControlSpec
	{
		/// <summary>
		/// Window title text
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Attempts to select & focus a particular property
		/// </summary>
		/// <param name="obj"></param>
		void FocusElement( object obj );

		/// <summary>
		/// Last chance to veto saving of attributes
		/// </summary>
		/// <returns>Return false to veto save</returns>
		bool BeforeCommit();

		/// <summary>
		/// Max height of dialog, in pixels from 768
		/// </summary>
		int MaxFormHeight { get; }
	}
}
