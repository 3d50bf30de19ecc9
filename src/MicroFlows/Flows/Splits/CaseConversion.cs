/*
 * A one-time conversion that replaces the old string case value on sequence flows with a typed
 * case object in DbCaseValue. The kind of split the flow starts from decides the type. Flows whose
 * old value is empty are skipped, and each converted flow then goes through FixIDs.
 */
namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	using System.Linq;
	using Zenranix.Modeler.Core;
	using Zenranix.Modeler.DomainModels;
	using Zenranix.Modeler.Projects;
	using Zenranix.Modeler.Projects.Conversions;
	using Zenranix.Modeler.Storage;

	class CaseConversion : OneTimeConversionBase
	{
		public override string Name
		{
			get { return "CaseConversion"; }
		}

		public override void Convert(IProject project)
		{
			foreach (SequenceFlow sequenceFlow in project.GetAllStorageObjects<SequenceFlow>().Where(f => f.OldCaseValue != ""))
			{
				ConvertSequenceFlow(sequenceFlow);
				FixIDs(sequenceFlow);
			}
		}

		private static void ConvertSequenceFlow(SequenceFlow sequenceFlow)
		{
			var inheritanceSplit = sequenceFlow.Origin as InheritanceSplit;
			if (inheritanceSplit != null)
			{
				ConvertForInheritanceSplit(sequenceFlow);
			}

			var exclusiveSplit = sequenceFlow.Origin as ExclusiveSplit;
			if (exclusiveSplit != null)
			{
				// An exclusive split keeps the raw string, wrapped in an EnumerationCase.
				sequenceFlow.DbCaseValue = new EnumerationCase(sequenceFlow.OldCaseValue);
			}
		}

		private static void ConvertForInheritanceSplit(SequenceFlow sequenceFlow)
		{
			// "(empty)" is the text InheritanceCase.ToString gives for a null entity, so here it
			// becomes a case with no entity.
			if (sequenceFlow.OldCaseValue == "(empty)")
			{
				sequenceFlow.DbCaseValue = new InheritanceCase(null);
				return;
			}
			var s = sequenceFlow.OldCaseValue.Split('.');
			// Example: "Shop.Order" becomes module "Shop" and entity "Order". A value with no dot,
			// or with more than one, leaves DbCaseValue unset.
			if (s.Length == 2)
			{
				var moduleId = new ModuleIdentifier(s[0]);
				sequenceFlow.DbCaseValue = new InheritanceCase(new EntityIdentifier(moduleId, s[1]));
			}
		}
	}
}
