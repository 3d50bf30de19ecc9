/*
 * Abstract stored base for the value a sequence flow's case carries; StringRepresentation is
 * computed from each subclass's ToString.
 */
namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	using Zenranix.Modeler.Storage;

	[ModelClass("Microflows", "CaseValue")]
	public abstract class CaseValue : StorageObject
	{
		[ModelProperty("StringRepresentation", RetentionType.Internal)]
		public string StringRepresentation
		{
			get { return ToString(); }
		}
	}
}
