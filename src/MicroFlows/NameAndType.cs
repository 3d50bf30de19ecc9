using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// A parameter that a microflow is expected to have (or is created with): its name and data type.
	/// </summary>
	public class NameAndType
	{
		public NameAndType(string name, DataType type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; private set; }

		public DataType Type { get; private set; }
	}
}
