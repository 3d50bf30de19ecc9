/*
 * A case value holding a plain string; its text, equality and hash all come from that string.
 */
namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	using System;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;

	[ModelClass("Microflows", "EnumerationCase")]
	public class EnumerationCase : CaseValue
	{
		[ModelProperty("Value", RetentionType.Always)]
		public string Value { get; set; }

		public EnumerationCase(string value)
		{
			Value = value;
		}

		[UsedImplicitly]
		protected EnumerationCase(SequenceFlow container) : this("") { }
		
		public override string ToString()
		{
			return Value;
		}

		bool Equals(EnumerationCase other)
		{
			return String.Equals(Value, other.Value);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Because the types must match exactly, a subclass instance never equals an
			// EnumerationCase with the same Value.
			if (obj.GetType() != GetType()) return false;
			return Equals((EnumerationCase)obj);
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}
	}
}
