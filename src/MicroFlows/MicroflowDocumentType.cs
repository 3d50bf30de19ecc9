/*
 * Registers the microflow document type through an export so it can be discovered as an
 * `IDocumentType`, and supplies its display metadata. It creates and initializes new microflow
 * documents and builds their identifiers. It also provides a find-documents entry that filters
 * microflows on their entity-access setting.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows {
	[Export(typeof(IDocumentType))]
	public class MicroflowDocumentType : MicroflowBaseDocumentType<Microflow> {
	    /// <summary>
	    /// Set by the constructor to the most recently constructed instance; it stays null until an
	    /// instance is created.
	    /// </summary>
	    public static MicroflowDocumentType Instance { get; private set; }

		public MicroflowDocumentType() {
		    Instance = this;
		}

		public override string Name {
			get { return "Microflow"; }
		}

		public override Image Icon {
			get { return Zenranix.Modeler.Properties.Resources.microflow; }
		}

		public override float Weight {
			get { return 2; }
		}

		public override string Namespace {
			get { return "Action"; }
		}

		public override string Category {
			get { return "Common"; }
		}
		
		/// <summary>
		/// `Init` runs only when the base call produced a document; an empty option is returned
		/// unchanged.
		/// </summary>
		public override Option<Microflow> CreateDocument(IFolder container, string suggestedName) {
			Option<Microflow> result = base.CreateDocument(container, suggestedName);
			if (result.HasValue) {
				result.Value.Init();
			}
			return result;
		}

		public override Identifier CreateIdentifier(IModule module, string name) {
			return new MicroflowIdentifier(module.Identifier, name);
		}

		public override IFindDocumentsEntry GetFindDocumentsEntry() {
			return new MicroflowEntry("microflows", GetFindDocumentColumns());
		}

        private class MicroflowEntry : TypedDocumentEntry<Microflow>
        {
            private Trool applyEntityAccess = Trool.Both;

            public MicroflowEntry(string name, IEnumerable<FindDocumentColumn> columns) : base(name, columns) { }

            protected override bool Match(Microflow microflow) {
                return MatchesTrool(this.applyEntityAccess, microflow.ApplyEntityAccess);
            }

            /// <summary>
            /// `Yes` accepts only true, `No` accepts only false, and `Both` (or any other value)
            /// accepts either. For example, expected `No` with actual true gives `(true) &amp;&amp;
            /// (false)`, which is false.
            /// </summary>
            static bool MatchesTrool(Trool expected, bool actual) {
                return (expected != Trool.Yes || actual) && (expected != Trool.No || !actual);
            }
            public override void CollectControls(IGroup grp) {
                // The radio group reads and writes `applyEntityAccess` directly, so the chosen
                // value is used by the next call to `Match`.
                grp.AddRadioButtonsEnum<Trool>("Apply entity access", false).Get(() => this.applyEntityAccess).Set(v => this.applyEntityAccess = v);
            }
        }
	}
}
