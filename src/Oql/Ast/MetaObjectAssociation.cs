/*
 * Pairs an entity with one of its associations; Table.AddToScope defines this pair in a scope
 * under the association identifier, and PathIdentifier.PostProcess resolves it back into an
 * association step.
 */
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Oql.Ast
{
	internal class MetaObjectAssociation
	{
		private readonly IEntity metaObject;
		private readonly IAssociation association;

		public MetaObjectAssociation(IEntity metaObject, IAssociation association)
		{
			this.metaObject = metaObject;
			this.association = association;
		}

		public IEntity MetaObject
		{
			get { return metaObject; }
		}

		public IAssociation Association
		{
			get { return association; }
		}
	}
}
