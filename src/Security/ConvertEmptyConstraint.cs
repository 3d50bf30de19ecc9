/*
 * One-time conversion over every data-set module role access in the project. For each parameter
 * that has an access entry, it first rewrites the stored constraint texts from the parameter's own
 * constraints and lowercases the literal texts "True" and "False". It then appends one extra
 * constraint access: "(not empty)" for object parameters and "(empty)" for the other non-boolean
 * parameters. Boolean parameters receive no extra entry.
 */
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Security
{
	internal class ConvertEmptyConstraint : OneTimeConversionBase
	{
		public override string Name { get { return "ConvertEmptyConstraint"; } }

		public override void Convert(IProject project)
		{
			foreach (DataSetModuleRoleAccess roleAccess in project.GetAllStorageObjects<DataSetModuleRoleAccess>())
			{
				foreach (DataSetParameter parameter in roleAccess.Container.Container.Parameters)
				{
					DataSetParameterAccess parameterAccess = roleAccess.FindParameterAccess(parameter.Name);
					// Parameters without a matching access entry are skipped entirely, including
					// the text fixes.
					if (parameterAccess == null)
					{
						continue;
					}
					FixLegacyConstraintTexts(parameterAccess, parameter);

					if (parameter.Type.IsObject)
					{
						// The new "(not empty)" entry starts enabled when any existing constraint
						// for this parameter is enabled. This check runs before the new entry is
						// added, so the new entry does not count toward it.
						bool enabled = parameterAccess.ConstraintAccessList.Any(c => c.Enabled);
						DataSetConstraintAccess notEmptyConstraint =
							new DataSetConstraintAccess(parameterAccess, "(not empty)", enabled);
						// The new ID is built from the parameter access ID and a fixed label.
						notEmptyConstraint.ID = GuidUtil.Create(parameterAccess.ID, "notEmptyConstraint");
						parameterAccess.ConstraintAccessList.Add(notEmptyConstraint);
					}
					else if (!parameter.Type.IsBoolean)
					{
						DataSetConstraintAccess nullValueConstraint =
							new DataSetConstraintAccess(parameterAccess, "(empty)", false);
						nullValueConstraint.ID = GuidUtil.Create(parameterAccess.ID, "nullValueConstraint");
						parameterAccess.ConstraintAccessList.Add(nullValueConstraint);
					}
				}
			}
		}

		private static void FixLegacyConstraintTexts(DataSetParameterAccess parameterAccess, DataSetParameter parameter)
		{
			// Constraints and access entries are paired by index up to the shorter list. With 3
			// constraints and 2 access entries, only the first 2 texts are rewritten.
			for (int i = 0; i < parameter.Constraints.Count && i < parameterAccess.ConstraintAccessList.Count; i++)
			{
				var constraint = parameter.Constraints[i];
				var constraintAccess = parameterAccess.ConstraintAccessList[i];
				constraintAccess.ConstraintText = constraint.ToString();
			}
			// This pass covers every constraint access stored under the parameter access, not only
			// the ones paired above. Exact "True" and "False" become "true" and "false".
			foreach (DataSetConstraintAccess constraintAccess in parameterAccess.GetAllStorageObjects<DataSetConstraintAccess>())
			{
				if (constraintAccess.ConstraintText == "True")
				{
					constraintAccess.ConstraintText = "true";
				}
				if (constraintAccess.ConstraintText == "False")
				{
					constraintAccess.ConstraintText = "false";
				}
			}
		}
	}
}
