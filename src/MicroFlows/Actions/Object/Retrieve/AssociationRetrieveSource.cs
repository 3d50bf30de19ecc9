/*
 * Describes a retrieve source that follows an association from an object variable in scope. The
 * stored state is the start variable's name and an association identifier, each held in an
 * UndoAware wrapper and changed through PropDo. The result type is worked out on demand by looking
 * up the variable, resolving the association and asking it for the data type seen from the
 * variable's entity. Editing goes through a selector that opens a tree of variables with their
 * associations, and the chosen pair is split back into the two properties.
 */
using System.Linq;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.DomainModels;
	using Zenranix.Modeler.Properties;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Forms;
	using Zenranix.Modeler.Utility.Trees;

	[ModelClass( "Microflows", "AssociationRetrieveSource" )]
	[UIName( "By association" )]
	internal class AssociationRetrieveSource : RetrieveSource
	{
		private static readonly Image variablesImage = Resources.entities;

		private readonly UndoAware<AssociationIdentifier> _associationId;
		private readonly UndoAware<string> _startVariableName;

		public AssociationRetrieveSource( RetrieveAction container )
			: base( container )
		{
			_startVariableName = new UndoAware<string>( this, "" );
			_associationId = new UndoAware<AssociationIdentifier>( this, null );
		}

		[ModelProperty( "StartVariableName", RetentionType.Both )]
		public string StartVariableName
		{
			get
			{
				return _startVariableName.Value;
			}
			set
			{
				this.PropDo( "start variable name", delegate
				{
					_startVariableName.Value = value;
				} );
			}
		}

		[ModelProperty( "AssociationId", RetentionType.Both )]
		public AssociationIdentifier AssociationId
		{
			get
			{
				return _associationId.Value;
			}
			set
			{
				this.PropDo( "association", delegate
				{
					_associationId.Value = value;
				} );
			}
		}

		public override DataType VariableDataType
		{
			get
			{
				// Looks the variable up by name among the variables in scope; an unknown name or a
				// non-object type gives DataType.Unknown.
				Variable variable = Container.ScopeVariables.FirstOrDefault( v => v.Name == StartVariableName );
				if ( variable == null || !variable.DataType.IsObject )
				{
					return DataType.Unknown;
				}
				IEntity entity = variable.DataType.Entity;
				IAssociation association = AssociationId.ApplyResolve( this );
				if ( entity == null || association == null ) {
					return DataType.Unknown;
				}
				// The association decides the resulting type from the start entity's side, so the
				// same association can give a different type depending on which end the variable
				// sits on.
				return association.GetDataType( entity );
			}
		}

		public override void CollectUsages( Usages usages )
		{
			usages.AddUsage( this, AssociationId, "" );
		}

		public override void Check( Problems problems )
		{
			// Checks run in stages: missing settings are an error, a variable or association that
			// cannot be found ends the check with no error, and only then are the type and
			// connection tested.
			if ( StartVariableName == "" || AssociationId == null ) {
				problems.AddError( "Retrieve assocation is invalid." ).At( this );
				return;
			}

			Variable variable = Container.Container.FindScopeVariable( StartVariableName );
			IAssociation association = AssociationId == null ? null : AssociationId.Resolve( this );

			if ( variable == null || association == null ) {
				return;
			}

			if ( variable.DataType.IsUnknown || variable.DataType.Kind != DataTypeKind.Object ) {
				problems.AddError( "Variable used as start point must be of type 'Object'." ).At( this );
				return;
			}

			var entity = variable.DataType.Entity;

			// The start entity must be at one end of the association, as parent or as child;
			// otherwise the retrieve has no path to follow.
			if ( !entity.IsParentOf( association ) && !entity.IsChildOf( association ) ) {
				problems.AddError( "Variable '{0}' of type '{1}' is not connected to association '{2}'.", StartVariableName, entity, AssociationId ).At( this );
			}
		}

		public override void RenameVariable( string oldName, string newName )
		{
			// Keeps the stored name in step when a variable is renamed; other names are ignored.
			if ( StartVariableName == oldName ) {
				StartVariableName = newName;
			}
		}

		public override IList<string> GetUsedVariables()
		{
			// An empty start variable name counts as using no variables.
			return StartVariableName != "" ? StartVariableName.Singleton() : ListUtil.New<string>();
		}

		public override void CollectControls( IGroup form, GroupBoxSpec retrieveGrp )
		{
			retrieveGrp.AddSelector<VariableAndAssociation>( "Association",
					   SelectAssociation )
				.Get( () => new VariableAndAssociation( this, StartVariableName, AssociationId ) )
				.Set( delegate( VariableAndAssociation v )
						{
							// A null selection clears both properties, so the association and
							// start variable are never left half set from the dialog.
							if( v != null )
							{
								StartVariableName = v.StartVariableName;
								AssociationId = v.Association.Apply( a => a.Identifier );
							}
							else
							{
								StartVariableName = null;
								AssociationId = null;
							}
						} )
				.Validate( () => {
							   // The association is checked first, so when both are missing only
							   // the association message is shown.
							   if( AssociationId == null ) {
								   return Validation.BlockingError( "Please select an association." );
							   }
							   if( string.IsNullOrEmpty( StartVariableName ) ) {
								   return Validation.BlockingError( "Please select an input variable." );
							   }
							   return null;
						   } );
		}

		private Option<VariableAndAssociation> SelectAssociation( VariableAndAssociation selection )
		{
			IList<Node> nodes = this.GetNodesForSelectAssociationDialog();
			// Opens the tree dialog with the current pair as the initial selection and returns
			// whatever option the selector produces.
			Option<VariableAndAssociation> option = GeneralSelector.Select<VariableAndAssociation>( "Select association", nodes, true, selection, true );
			return option;
		}

		private IList<Node> GetNodesForSelectAssociationDialog()
		{
			var result = new List<Node>();

			// The single root node groups all variables; the tree has variables under it and
			// associations under each variable.
			var variablesNode = new Node( RetrieveAction.ObjectForVariablesNode, "Variables", variablesImage, searchable: true );

			foreach ( Variable scopeVariable in Container.ScopeVariables ) {
				var variableNode = new Node( scopeVariable, scopeVariable.DisplayMember, ImageRegistry.Get( scopeVariable ), searchable:true );
				// Only variables of a known object type are listed, because only they have an
				// entity with associations.
				if( scopeVariable.DataType.IsUnknown || scopeVariable.DataType.Kind != DataTypeKind.Object ) {
					continue;
				}
				variablesNode.Add( variableNode );

				var entity = scopeVariable.DataType.Entity;
				if( entity == null ) {
					continue;
				}
				// Lists associations in both directions, including both reference and
				// reference-set kinds, so the user can start from either end.
				foreach ( IAssociation association in entity.GetAssociations( true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false ) ) {
					// Each association node carries the variable name with the association, so
					// selecting it yields both values the setter needs.
					var associationNode = new Node( new VariableAndAssociation( association, scopeVariable.Name, association.Identifier ), association.Name, ImageRegistry.Get( association ), searchable:true );
					variableNode.Add( associationNode );
				}
			}
			result.Add( variablesNode );
			return result;
		}
	}
}
