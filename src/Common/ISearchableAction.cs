using System.Collections.Generic;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Should be implemented by actions in forms that have text that can be searched, for example a button with text.
	/// </summary>
	public interface ISearchableAction
	{
		/// <summary>
		/// All texts on the action that a search should match.
		/// </summary>
		IEnumerable<string> Texts { get; }
	}
}
