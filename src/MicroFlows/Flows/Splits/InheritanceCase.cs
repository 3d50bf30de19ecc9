/*
 * A case value naming an entity, or no entity when Value is null; equality and hash follow the
 * EntityIdentifier.
 */
namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	using Zenranix.Modeler.DomainModels;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;

	[ModelClass("Microflows", "InheritanceCase")]
	public class InheritanceCase : CaseValue
	{
		[ModelProperty("Value", RetentionType.Always)]
		public EntityIdentifier Value { get; set; }

		public InheritanceCase(EntityIdentifier value)
		{
			Value = value;
		}

		[UsedImplicitly]
		protected InheritanceCase(SequenceFlow container)
			: this((EntityIdentifier)null)
		{ }
		
		public override string ToString()
		{
			// A null Value prints as "(empty)", the same text that CaseConversion maps back to a
			// null entity.
			return Value.Apply(v => v.ToString(), "(empty)");
		}

		bool Equals(InheritanceCase other)
		{
			// This two-argument call resolves to the static object.Equals, which treats two null
			// Values as equal.
			return Equals(Value, other.Value);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((InheritanceCase)obj);
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}
	}
}
