/*
 * Exported through MEF as an IFindQuery, this finds microflow objects in user modules that use
 * variables of a chosen data type. The type is picked in a DataTypeDocumentForm, whose change
 * event updates the type field. PerformQuery checks each variable-using object, keeps the scope
 * variables whose names it uses and whose type matches, and adds one result per variable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Common.DataTypes;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Core;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	[Export( typeof( IFindQuery ) )]
	public class FindVariableUsages : FindQueryBase
	{
		#region Instance members

		/// <summary>
		/// The kinds the type picker offers.
		/// </summary>
		private static readonly List<DataTypeKind> allowedKinds = new List<DataTypeKind>()
			{DataTypeKind.Boolean, DataTypeKind.DateTime, DataTypeKind.Enumeration, DataTypeKind.Float, DataTypeKind.Integer,
			DataTypeKind.List, DataTypeKind.Object, DataTypeKind.String};
		private readonly DataTypeDocumentForm dataTypeForm;

		private DataType type = DataType.String;

		public FindVariableUsages()
		{
			// The project is passed as a lambda, so it is read when the form needs it, not at
			// construction.
			dataTypeForm = new DataTypeDocumentForm(() => ModelerCore.Instance.Project, type, allowedKinds);
			dataTypeForm.DataTypeChanged += () => { type = dataTypeForm.GetDataType(); };
		}


		public override string Name
		{
			get { return "usages of variables"; }
		}

		public override string Info
		{
			get { return "Finds places in microflows where variables of a specific type are used."; }
		}

		public override string SearchText
		{
			get { return "usages of variables of type " + type; }
		}

		public override void CollectControls(FormSpec form)
		{
			dataTypeForm.CollectControls(form);
		}

		public override FindResultSet PerformQuery(IProject project)
		{
			var results = new FindResultSet("Element", "Variable name");

			foreach (IModule module in project.UserModules)
			{
				foreach (var microflow in module.GetDocuments<MicroflowBase>(false))
					foreach (var mfObject in microflow.GetAll<MicroFlowObject>())
					{
						var useVariablesObject = mfObject as IUseVariableBase;
						if (useVariablesObject == null)
							continue;


						var usedVars = UseVariablesUtil.GetUsedVariables(useVariablesObject);
						// Names come from the object's used-variable set, and the variables come
						// from its scope, so only declared variables of a matching type are
						// reported.
						var allUsedVariables = mfObject.ScopeVariables.FindAll(v => usedVars.Contains(v.Name) && Matches(type, v.DataType));

						foreach (var variable in allUsedVariables)
						{
							results.Add(new FindResult(microflow, mfObject, Description.TypeAndName(mfObject), variable.Name));
						}
					}
			}
			return results;
		}

		static bool Matches (DataType requiredType, DataType variableType)
		{
			// For object or list types, any variable type that CanBeUsedAs the required type
			// matches; every other kind needs an exact match, so a required Integer never matches
			// a Float.
			if (requiredType.IsObjectOrList)
				return variableType.CanBeUsedAs(requiredType);

			return variableType.Equals(requiredType);
		}
		#endregion // Instance members
	}
}
