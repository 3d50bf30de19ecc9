/*
 * Abstract base for the ways a retrieve action can obtain its objects. Subclasses give the result
 * type and handle usages, checks, variable renames and their own form controls. The result type is
 * also written out under the model property "Type", with outgoing retention only.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	using System.Collections.Generic;
	using Zenranix.Modeler.Common;

	[ModelClass( "Microflows", "RetrieveSource" )]
	public abstract class RetrieveSource : DocumentObject<RetrieveAction>
	{
		protected RetrieveSource( RetrieveAction container )
			: base( container )
		{
		}

		[ModelProperty( "Type", RetentionType.Outgoing )]
		public DataType RuntimeDataType
		{
			get
			{
				// Just returns VariableDataType, so the outgoing model value always matches what
				// the subclass computes.
				return VariableDataType;
			}
		}

		public abstract DataType VariableDataType { get; }

		public abstract void CollectUsages( Usages usages );
		public abstract void Check( Problems problems );
		public abstract void RenameVariable( string oldName, string newName );
		public abstract IList<string> GetUsedVariables();
		public abstract void CollectControls( IGroup form, GroupBoxSpec retrieveGrp );
	}
}
