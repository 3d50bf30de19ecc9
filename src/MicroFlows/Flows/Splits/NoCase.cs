/*
 * A case value with no content. It prints as an empty string, and any two NoCase instances of
 * exactly the same type are equal and share hash 0.
 */
namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;

	[ModelClass("Microflows", "NoCase")]
	public class NoCase : CaseValue
	{
		public NoCase()
		{
		}

		[UsedImplicitly]
		protected NoCase(SequenceFlow container)
			: this()
		{
		}

		public override string ToString()
		{
			return "";
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
