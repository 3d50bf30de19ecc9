/*
 * Column kinds a query scope can expose, each giving a name, a type and a path step for a column
 * reference token. AttributeColumn derives all three from an attribute, while SubQueryColumn holds
 * a fixed name and type.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DomainModels;
using Antlr.Runtime;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Oql.Ast
{
	internal abstract class OqlColumn
	{
		internal abstract string Name { get; }

		internal abstract DataType Type { get; }

		internal abstract OqlPathStep CreateStep(IToken columnNameToken);
	}

	internal class AttributeColumn : OqlColumn
	{
		readonly IAttr attribute;

		internal AttributeColumn(IAttr attribute)
		{
			this.attribute = attribute;
		}

		internal IAttr Attribute
		{
			get { return attribute; }
		}

		internal override string Name
		{
			get { return attribute.Name; }
		}

		internal override DataType Type
		{
			// The type is recomputed from the attribute on each read.
			get { return DataType.FromAttribute(attribute); }
		}

		internal override OqlPathStep CreateStep(IToken columnNameToken)
		{
			return new AttributeStep(columnNameToken, attribute);
		}
	}

	internal class SubQueryColumn : OqlColumn
	{
		readonly string name;

		readonly DataType type;

		public SubQueryColumn(string name, DataType type)
		{
			this.name = name;
			this.type = type;
		}

		internal override string Name
		{
			get { return name; }
		}

		internal override DataType Type
		{
			get { return type; }
		}

		internal override OqlPathStep CreateStep(IToken columnNameToken)
		{
			// The token is ignored, and the step carries only the stored type.
			return new ColumnStep(type);
		}
	}
}
