/*
 * Registers regular expressions as a document type through an MEF export, supplying the display
 * name, icon, weight and 'Resources' category. A new document opens straight away in a modal
 * editor. The find-document view gets an extra Expression column showing the compacted pattern.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.RegularExpressions {
	[Export(typeof(IDocumentType))]
	public class RegularExpressionDocumentType : NamedDocumentType<RegularExpression> {
		public override string Name {
			get { return "Regular expression"; }
		}
		public override Image Icon {
			get { return Resources.RegularExpression; }
		}
		
		public override float Weight {
			get { return 10; } 
		}
		
		public override string Category {
			get { return "Resources"; }
		}

		/// <summary>
		/// Uses the same module-plus-name shape as RegularExpression.Identifier.
		/// </summary>
		public override Identifier CreateIdentifier(IModule module, String name) {
			return new RegularExpressionIdentifier(module.Identifier, name);
		}

		public override bool EditNewDocument {
			get { return true; }
		}

		public override bool HasModalEditor {
			get { return true; }
		}

		protected override Control CreateEditor(RegularExpression publishedWebService) {
			return new RegularExpressionEditor(publishedWebService);
		}

		protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<RegularExpression> collector) {
			base.CollectFindDocumentColumns(collector);
			collector.Column("Expression", r => r.RegEx.Compactify());
		}
	}
}
