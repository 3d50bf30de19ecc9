/*
 * Offers the suggestions available at the root of a microflow expression: literals, constants,
 * functions, in-scope variables, enumerations or their values, and server tokens. GetItems builds
 * a new list on each call by running the Add methods in a fixed order, so items appear in that
 * order. Only the enumeration step looks at the typed text; the other groups are returned whole.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows.Expressions.Ast;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

using Image = System.Drawing.Image;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	class BaseScope : AutoCompletionScope
	{
		private readonly MicroFlowExpressionContext context;

		internal BaseScope(MicroFlowExpressionContext context)
		{
			this.context = context;
		}

		internal override List<AutoCompletionItem> GetItems(string completionText)
		{
			List<AutoCompletionItem> items = new List<AutoCompletionItem>();
			
			AddLiteralItems(items);
			AddConstantItems(items);
			AddFunctionItems(items);
			AddVariableItems(items);
			AddEnumerationItems(items, completionText);
			AddXasTokenItems(items);

			return items;
		}

		private static void AddLiteralItems(List<AutoCompletionItem> items)
		{
			items.Add(new AutoCompletionItem("true"));
			items.Add(new AutoCompletionItem("false"));
			items.Add(new AutoCompletionItem("empty"));
		}

		private void AddConstantItems(List<AutoCompletionItem> items)
		{
			foreach (Constant iter in FolderUtil.GetVisibleDocuments<Constant>(this.context))
			{
				// Constants are offered with an '@' prefix and their data type in the description.
				string label = string.Format("@{0}", iter.Identifier);
				string description = string.Format("@{0} ({1})", iter.Identifier, iter.DataType);
				items.Add(new AutoCompletionItem(label, description, ImageRegistry.Get(iter)));
			}
		}

		private static void AddFunctionItems(List<AutoCompletionItem> items)
		{
			foreach (string name in FunctionCallExpr.ALLOWED_FUNCTION_NAMES)
			{
				items.Add(new AutoCompletionItem(name, functionImage));
			}
		}

		private void AddVariableItems(List<AutoCompletionItem> items)
		{
			foreach (Variable variable in this.context.GetVariables())
			{
				// Variables get a '$' prefix, which VariableExpr strips again when resolving the
				// name.
				string label = string.Format("${0}", variable.Name);
				string description = string.Format("${0} ({1})", variable.Name, variable.DataType);
				items.Add(new AutoCompletionItem(label, description, variableImage));
			}
		}

		private void AddEnumerationItems(List<AutoCompletionItem> items, string completionText)
		{
			// Two or more dots mean a module and enumeration are already typed, so its values are
			// offered: 'Sales.Color.Re' gives the prefix 'Sales.Color'. With zero or one dot both
			// index calls return the same position (-1 when absent), and enumerations are listed
			// instead.
			if (completionText.IndexOf('.') != completionText.LastIndexOf('.'))
			{
				// xxx.xxx.xxx: enum values
				string enumQualifiedName = completionText.Substring(0, completionText.LastIndexOf('.'));

				NamedDocumentIdentifier<EnumerationIdentifier, Enumeration> enumId = NamedDocumentIdentifier<EnumerationIdentifier, Enumeration>.FromString(enumQualifiedName);
				Enumeration enumDocument = IdentifierUtil.Resolve<Enumeration>(enumId, this.context);

				// A name that does not resolve yields no value items rather than an error.
				if (enumDocument != null)
				{
					foreach (EnumerationValue value in enumDocument.Values)
					{
						string label = string.Format("{0}.{1}", enumQualifiedName, value.Name);
						string description = string.Format("{0}.{1} ({2})", enumQualifiedName, value.Name, value.Caption);
						items.Add(new AutoCompletionItem(label, description, enumValueImage));
					}
				}
			}
			else
			{
				// xxx.xxx: enumerations in visible modules
				foreach (Enumeration enumeration in FolderUtil.GetVisibleDocuments<Enumeration>(this.context))
				{
					IModule module = enumeration.GetModule();
					items.Add(new AutoCompletionItem(module.Name + "." + enumeration.Name, enumerationImage));
				}
			}
		}

		private static void AddXasTokenItems(List<AutoCompletionItem> items)
		{
			// The two fixed tokens come first, then every begin/end token, each wrapped in '[%'
			// '%]' as expression text expects.
			items.Add(new AutoCompletionItem("[%CurrentUser%]", xasTokenImage));
			items.Add(new AutoCompletionItem("[%CurrentDateTime%]", xasTokenImage));
			foreach (string xasToken in XasTokens.GetBeginEndTokens())
			{
				items.Add(new AutoCompletionItem("[%" + xasToken + "%]", xasTokenImage));
			}
		}

		/// <summary>
		/// Icons are shared by all instances; enumerations and their values use the same image.
		/// </summary>
		private static readonly Image enumerationImage = Resources.bullet_blue;
		private static readonly Image enumValueImage = Resources.bullet_blue;
		private static readonly Image functionImage = Resources.function;
		private static readonly Image variableImage = Resources.bullet_orange;
		private static readonly Image xasTokenImage = Resources.server;
	}
}
