/*
 * A template whose text is one plain string kept in an UndoAware field, with the setter and
 * ClearText both going through UndoManager.PropDo. Check runs the base parameter checks first,
 * then validates the text's placeholders against the parameter count.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.MicroFlows.Actions;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "StringTemplate")]
	public class StringTemplate : Template
	{
		readonly UndoAware<string> _text;

		public StringTemplate(ITemplateContainer action)
			: base(action)
		{
			_text = new UndoAware<string>(this, "");
		}

		[ModelProperty("Text", RetentionType.Required)]
		public override string Text
		{
			get { return _text.Value; }
			set
			{
				UndoManager.PropDo(this, "text", delegate { _text.Value = value; });
			}
		}

		protected override void ClearText()
		{
			Text = "";
		}

		#region IDescribable Members

		public override void Check(Problems problems)
		{
			base.Check(problems);
			// Placeholder numbers start at 1, so with two parameters '{2}' passes and '{3}' fails.
			var checkResult = CheckPlaceHolders(Text, Parameters.Count);
			if (checkResult.Failed)
			{
				problems.AddError(checkResult).At(this);
			}
		}
		#endregion
	}
}
