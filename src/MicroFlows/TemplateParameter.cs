/*
 * One template argument: an optional microflow expression whose position in the owning template's
 * list gives its placeholder. It supplies grid columns for the index and a single-line expression
 * text. It post-processes its expression against the template's string-typed context and reports a
 * missing expression as an error.
 */
using System;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "TemplateParameter")]
	public class TemplateParameter : DocumentObject<Template>, IPostprocess
	{
		readonly UndoAware<MicroFlowExpression> _expression;

		public TemplateParameter(Template template): this(template, null)
		{
		}
		
		public TemplateParameter(Template template, MicroFlowExpression expression): base(template)
		{
			_expression = new UndoAware<MicroFlowExpression>(this, expression);
		}

		[ModelProperty("Expression", RetentionType.Required)]
		public MicroFlowExpression Expression
		{
			get { return _expression.Value; }
			set { UndoManager.PropDo(this, "expression", () => _expression.Value = value); }
		}


		[GridEditorColumn("Index", 10, false)]
		public string PlaceHolderIndex
		{
			get
			{
				// IndexOf is zero-based, so the first parameter shows '{1}', which matches
				// CheckPlaceHolders rejecting index 0.
				var index = Container.Parameters.IndexOf(this) + 1;
				return "{" + index + "}";
			}
		}
		
		[GridEditorColumn("Expression", 100, false)]
		public string ExpressionAsString
		{
			get
			{
				if (Expression != null)
				{
					// Newlines are replaced with spaces so a multi-line expression fits one grid
					// cell.
					return Expression.ToString().Replace(Environment.NewLine, " ");
				}
				return "";
			}
		}

		public void Postprocess()
		{
			if (Expression != null)
			{
				Expression.PostProcess(Container.GetMicroFlowExpressionContext());
			}
		}

		internal void CollectUsages(Usages usages)
		{
			if (Expression != null)
			{
				Expression.CollectUsages(this, usages, "");
			}
		}

		internal void Check(Problems problems)
		{
			if (Expression != null)
			{
				Expression.Check(this, problems, "");
			}
			else
			{
				problems.AddError("No expression specified.").At(this);
			}
		}
	}
}
