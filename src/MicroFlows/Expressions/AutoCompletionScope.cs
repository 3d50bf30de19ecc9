/*
 * Base for completion sources; each subclass returns suggestion items for the text typed so far.
 */
using System.Collections.Generic;

using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	abstract class AutoCompletionScope
	{
		internal abstract List<AutoCompletionItem> GetItems(string completionText);
	}
}
