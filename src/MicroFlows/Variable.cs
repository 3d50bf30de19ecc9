using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// A variable in the scope of a microflow object: its name, its data type and the object that
	/// defines it (a parameter, an action activity, a loop; null for a predefined variable).
	/// Two variables are equal when they have the same source, name and data type, so a variable
	/// built again for the same definition (as predefined variables are, per call) matches the one
	/// held in a scope.
	/// </summary>
	public class Variable : INamedObject
	{
		private static readonly NameConfig nameConfig = NameConfig.Strict;

		private readonly object source;
		private readonly string name;

		public Variable(object source, string name, DataType dataType, bool allowChanges)
		{
			this.source = source;
			this.name = name;
			DataType = dataType;
			AllowChanges = allowChanges;
		}

		/// <summary>
		/// The rules for variable names.
		/// </summary>
		public static NameConfig NameConfig
		{
			get { return nameConfig; }
		}

		/// <summary>
		/// The object that defines the variable; null for a predefined variable.
		/// </summary>
		public object Source
		{
			get { return source; }
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Settable: where scopes meet, an object type is widened to the common generalization.
		/// </summary>
		public DataType DataType { get; set; }

		/// <summary>
		/// False for a predefined variable such as currentUser, which actions may not change.
		/// </summary>
		public bool AllowChanges { get; set; }

		/// <summary>
		/// What lists and combo boxes show for the variable.
		/// </summary>
		public string DisplayMember
		{
			get { return name; }
		}

		public override bool Equals(object obj)
		{
			var other = obj as Variable;
			if (other == null)
				return false;
			return Equals(source, other.source) && name == other.name && Equals(DataType, other.DataType);
		}

		/// <summary>
		/// By name only, as the data type can change.
		/// </summary>
		public override int GetHashCode()
		{
			return name == null ? 0 : name.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}
	}
}
