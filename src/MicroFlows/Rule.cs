/*
 * Defines the rule document: a MicroflowBase whose result must be Boolean or an enumeration and
 * whose reachable microflows must be free of side effects. The file also holds its MEF-exported
 * document type and its identifier type. RuleDocumentType creates rules and calls Init on each one
 * it creates. It also builds RuleIdentifier values from a module and a name, the same pair that
 * Rule.Identifier uses.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.MicroFlows
{
	[DebuggerDisplay("Rule {Name}")]
	[ModelClass("Microflows", "Rule")]
	[UIName("Rule")]
	public class Rule : MicroflowBase, ICustomPropertiesProvider
	{
		/// <summary>
		/// Offered through GetAllowedReturnTypes; Check enforces the same two kinds again against
		/// the actual ReturnType.
		/// </summary>
		private static readonly DataTypeKind[] ALLOWED_RULE_RETURN_TYPES = new[] {DataTypeKind.Boolean, DataTypeKind.Enumeration};

		/// <summary>
		/// Passes true to the base constructor, where Microflow passes false.
		/// </summary>
		public Rule(FolderBase container, string name)
			: base(container, name, true)
		{
		}

		[UsedImplicitly]
		private Rule(FolderBase container)
			: this(container, "")
		{
		}

		[UsedImplicitly]
		protected Rule()
			: this(null, "")
		{
		}

		public RuleIdentifier Identifier
		{
			get { return new RuleIdentifier(GetModule().Identifier, Name); }
		}

		public override DataTypeKind[] GetAllowedReturnTypes()
		{
			return ALLOWED_RULE_RETURN_TYPES;
		}

		public override string GetHelpPageName()
		{
			return "Rules";
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

			// Gathers the microflows reachable from this rule and reports any side effects against
			// it, giving "it is a rule" as the reason.
			MicroflowUtil.CheckSideEffectFree(this, MicroflowUtil.GetReachableMicroflows(this, this), problems, "it is a rule");

			var type = ReturnType;
			// A return type of any other kind, for example String, is reported as an error at this
			// rule.
			if (type.Kind != DataTypeKind.Boolean && ReturnType.Kind != DataTypeKind.Enumeration)
				problems.AddError("The return type of a rule must be either Boolean or an enumeration type.").At(this);
		}

		internal override void EditProperties()
		{
			using (var dlg = new RulePropertiesForm(this))
				dlg.ShowDialog();
		}

		public ICustomTypeDescriptor GetCustomProperties()
		{
			return PropertiesControl.GetCustomTypeDescriptor(new RuleGridSpec(this), this);
		}

		private static readonly Image ruleIcon = Resources.Rule;

		public override Image Image
		{
			get { return ruleIcon; }
			// The icon is fixed to the shared static resource, and assignments are ignored.
			set { }
		}
	}


	/// <summary>
	/// Exported as IDocumentType so MEF composition can discover this document type.
	/// </summary>
	[Export(typeof(IDocumentType))]
	public class RuleDocumentType : MicroflowBaseDocumentType<Rule>
	{
		public override string Name
		{
			get { return "Rule"; }
		}

		public override Image Icon
		{
			get { return Resources.Rule; }
		}

		public override string Namespace
		{
			get { return "Action"; }
		}

		public override string Category
		{
			get { return "Resources"; }
		}

		public override Option<Rule> CreateDocument(IFolder container, string suggestedName)
		{
			var result = base.CreateDocument(container, suggestedName);
            // The base may return an empty Option; Init runs only when a document was actually
            // created.
            if (result.HasValue)
                result.Value.Init();
			return result;
		}

		public override Identifier CreateIdentifier(IModule module, string name)
		{
			return new RuleIdentifier(module.Identifier, name);
		}
	}

	[UIName("Rule")]
	public class RuleIdentifier : NamedDocumentIdentifier<RuleIdentifier, Rule>
	{
		public RuleIdentifier(ModuleIdentifier moduleIdentifier, string ruleName) : base(moduleIdentifier, ruleName)
		{
		}
	}
}
