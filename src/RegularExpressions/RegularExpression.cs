/*
 * Named document holding one regular expression string, persisted as 'Expression' and starting
 * empty. It collects no usages and reports no problems of its own.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.RegularExpressions {
	[ModelClass("RegularExpressions", "RegularExpression")]
	public class RegularExpression : NamedDocument {
		
		public RegularExpression(FolderBase container, string name)
			: base(container, name) {
			regEx = "";
		}

		[UsedImplicitly]
		private RegularExpression(FolderBase container) : this(container, "") { }

		private string regEx;
		[ModelProperty("Expression", RetentionType.Required)]
		public string RegEx {
			get { return regEx; }
			set { regEx = value; }
		}

		/// <summary>
		/// Built from the module identifier and the document name.
		/// </summary>
		public RegularExpressionIdentifier Identifier {
			get { return new RegularExpressionIdentifier(GetModule().Identifier, Name); }
		}

		public override void CollectUsages(Usages usages) {
		}

		public override void Check(Problems problems) { }

		public override string GetHelpPageName() {
			return "Regular+Expressions";
		}
	}
}
