/*
 * Shared handling for microflow-like documents: they open in a non-modal MicroFlowEditor, and the
 * find-document list gains parameter and return type columns after the base columns.
 */
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	public abstract class MicroflowBaseDocumentType<T> : NamedDocumentType<T> where T : MicroflowBase
	{
		protected override Control CreateEditor(T publishedWebService)
		{
			return new MicroFlowEditor(publishedWebService);
		}

		public override bool HasModalEditor
		{
			get { return false; }
		}

		protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<T> collector)
		{
			base.CollectFindDocumentColumns(collector);

			// Each parameter is shown as its name followed by its type in parentheses, and the
			// entries are joined by CommaSeparated.
			collector.Column("Parameters", m => m.GetParameters().Select(p => "{0} ({1})".F(p.Name, p.Type)).CommaSeparated());
			collector.Column("Return type", m => m.ReturnType.ToString());
		}
	}
}
