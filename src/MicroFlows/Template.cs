/*
 * Base for templates: an ordered parameter list whose positions give the placeholder numbers, plus
 * text that subclasses supply. Parameter list changes go through UndoManager.Do. Check walks each
 * parameter, and subclasses add placeholder validation with CheckPlaceHolders, which scans the
 * text for {n} markers and compares the largest n with the parameter count. Variable renaming and
 * usage queries are forwarded to each parameter's expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.MicroFlows.Actions;

namespace Zenranix.Modeler.MicroFlows
{
	public abstract class Template : DocumentObject<ITemplateContainer>, IUseVariable
	{
		readonly UndoAwareList<TemplateParameter> parameters;
		
		protected Template(ITemplateContainer container): base(container)
		{
			parameters = new UndoAwareList<TemplateParameter>(this);
		}
		
		[ModelProperty("Parameters", RetentionType.Required)]
		protected UndoAwareList<TemplateParameter> DbParameters
		{
			get { return parameters; }
		}
		
		public abstract string Text { get; set; }

		public ReadOnlyList<TemplateParameter> Parameters
		{
			// Callers get a read-only view, so changes must go through AddParameter,
			// RemoveParameter, MoveUp, MoveDown or Clear.
			get { return parameters.ReadOnly(); }
		}

		protected abstract void ClearText();

		public void Clear()
		{
			// Text and parameter list are cleared together inside one Do call.
			UndoManager.Do(this, "clear template", delegate
			{
				ClearText();
				parameters.Clear();
			});
		}
		
		public void AddParameter(TemplateParameter param)
		{
			UndoManager.Do(this, "add parameter", delegate
			{
				parameters.Add(param);
			});
		}

		public void RemoveParameter(TemplateParameter param)
		{
			UndoManager.Do(this, "remove parameter", delegate
			{
				parameters.Remove(param);
			});
		}
		
		
		public void MoveUp(TemplateParameter param)
		{
			UndoManager.Do(this, "move parameter up", delegate { parameters.MoveUp(param); });
		}
		
		public void MoveDown(TemplateParameter param)
		{
			UndoManager.Do(this, "move parameter down", delegate { parameters.MoveDown(param); });
		}

		/// <summary>
		/// Scans left to right, where '{{' is an escaped brace and '{' then digits then '}' is a
		/// placeholder. It returns the first syntax failure it finds, and otherwise fails if the
		/// highest index exceeds parameterCount. Example: 'Hi {1}, {{x {2}' with one parameter
		/// scans indices 1 and 2, so max is 2 and it fails.
		/// </summary>
		protected static Result CheckPlaceHolders(string text, int parameterCount)
		{
			var max = 0;
			var inBrace = false;
			for (int i = 0; i < text.Length; i++)
			{
				if (!inBrace)
				{
					if (text[i] == '{')
					{
						inBrace = true;
					}
				}
				else
				{
					if (text[i] == '{')
					{
						inBrace = false; // was escaped brace
					}
					else
					{
						var placeHolder = new StringBuilder();
						// After this loop i rests on the first non-digit, and the for loop's i++
						// then steps past the closing brace.
						while (i < text.Length && char.IsDigit(text[i]))
						{
							placeHolder.Append(text[i]);
							i++;
						}
						if (placeHolder.Length == 0)
						{
							return Result.Failure("Brace should be followed by a number of digits or another brace.");
						}
						if (i == text.Length)
						{
							return Result.Failure("Missing close brace at end of string.");
						}
						if (text[i] != '}')
						{
							return Result.Failure("Placeholder should end in closing brace.");
						}
						int number;
						// Digit runs longer than an int can hold fail here instead of overflowing.
						if (!int.TryParse(placeHolder.ToString(), out number))
						{
							return Result.Failure("Place holder index {0} too big.", placeHolder.ToString());
						}
						if (number == 0)
						{
							return Result.Failure("Place holder indices start at one (1).");
						}
						max = Math.Max(max, number);
						inBrace = false;
					}
				}
			}
			// Empty text, or text with no placeholders, leaves max at 0 and so succeeds.
			if (parameterCount < max)
			{
				return Result.Failure("Place holder index {0} is greater than {1}, the number of parameter(s).", max, parameterCount);
			}
			return Result.Success();
		}

		internal MicroFlowExpressionContext GetMicroFlowExpressionContext()
		{
			return new MicroFlowExpressionContext(this, true, Container.ScopeVariables, DataType.String);
		}
		
		#region IUseVariable Members

		public void CollectUsages(Usages usages)
		{
			foreach (TemplateParameter param in parameters)
				param.CollectUsages(usages);
		}

		#endregion
		
		#region Modeler.MicroFlows.IDescribable Members

		public virtual void Check(Problems problems)
		{
			foreach (var param in parameters)
				param.Check(problems);
		}
		#endregion

		#region IUseVariable Members
		public void RenameVariable(string oldName, string newName)
		{
			foreach (TemplateParameter param in Parameters)
			{
				if (param.Expression != null)
				{
					param.Expression = param.Expression.RenameVariable(oldName, newName);
				}
			}
		}

		public IList<string> GetUsedVariables()
		{
			var ret = new List<string>();
			foreach (TemplateParameter param in Parameters)
			{
				if (param.Expression != null)
				{
					foreach (var variable in param.Expression.GetReferredVariables())
					{
						if (!ret.Contains(variable))
						{
							ret.Add(variable);
						}
					}
				}
			}
			return ret;
		}

		#endregion
	}
}
