/*
 * A FROM element that names an entity by a path. After PostProcess has resolved the path,
 * MetaObjectId is derived from its last step. AddToScope then defines the table under the entity
 * identifier when it has no alias, plus every reference and reference-set association of the
 * entity under its identifier; PathIdentifier.PostProcess resolves these as "Module.Name".
 * GetColumns lists the entity's attributes except binary and hash-string ones.
 */
using System;
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class Table : FromElement
	{
		private readonly PathIdentifier path;

		internal Table(PathIdentifier path)
		{
			this.path = path;
		}

		internal PathIdentifier Path
		{
			get { return path; }
		}

		/// <summary>
		/// Null until PostProcess has run, and whenever the path does not end in an entity step.
		/// </summary>
		internal Identifier<IEntity> MetaObjectId
		{
			get
			{
				if (path.Path != null && path.Path.LastStep is MetaObjectStep) {
					return ((MetaObjectStep) path.Path.LastStep).MetaObjectId;
				} else {
					return null;
				}
			}
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			base.PostProcess(context, scope);
			path.PostProcess(context, scope);
		}

		internal override void AddToScope(IHasContext context, OqlScope oqlScope)
		{
			base.AddToScope(context, oqlScope);
			// Only an unaliased table is defined under its entity identifier text, e.g.
			// "Module.Entity".
			if (Alias == null && MetaObjectId != null) {
				oqlScope.Define(MetaObjectId.ToString(), this);
			}
			// Associations are defined whether or not the table has an alias.
			IEntity metaObject = IdentifierUtil.ApplyResolve(MetaObjectId, context);
			if (metaObject != null) {
				List<IAssociation> associations = metaObject.GetAssociations(true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false);
				foreach (IAssociation association in associations) {
					oqlScope.Define(association.Identifier.ToString(), new MetaObjectAssociation(metaObject, association));
				}
			}
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			path.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// An unresolved path (null) is not reported here, because the path's own resolve error
			// covers it.
			if (path.Path != null && !(path.Path.LastStep is MetaObjectStep)) {
				errors.AddError("The path '" + path.Text + "' does not resolve to an entity.", path.Range);
			}
			if (Alias == null) {
				Identifier<IEntity> objectId = MetaObjectId;
				// IsDefinedAtThisLevel limits the check to the level this table was defined in.
				if (objectId != null && Scope.IsDefinedAtThisLevel(objectId.ToString())) {
					errors.AddError("Table '" + objectId.ToString() + "' is already defined. Please use an alias.", path.Range);
				}
			}
			// true marks the FROM clause, so the declaring entity step is not reported as an
			// undefined table.
			path.CheckForErrors(context, errors, true);
		}

		internal override List<OqlColumn> GetColumns(IHasContext context)
		{
			List<OqlColumn> columns = new List<OqlColumn>();
			IEntity metaObject = IdentifierUtil.ApplyResolve(MetaObjectId, context);
			if (metaObject != null) {
				foreach (IAttr attr in metaObject.GetAttributes(true, true, true)) {
					// Excludes the same types that PathIdentifier.CheckForErrors rejects.
					if (attr.Type != AttributeType.Binary && attr.Type != AttributeType.HashString) {
						columns.Add(new AttributeColumn(attr));
					}
				}
			}
			return columns;
		}
	}
}
