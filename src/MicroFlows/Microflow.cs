/*
 * Models a microflow document, adding module-role security and a guard against concurrent
 * execution to what MicroflowBase provides. Its settings live in undo-aware fields bound to this
 * instance. Each setter wraps its change in UndoManager.PropDo, so the change can be undone as one
 * named step. CollectUsages and CollectTexts report the role ids, the error microflow and the
 * error message to project-wide collectors. Check consults problems.Usages and the project's
 * security level to decide whether the roles are needed, unneeded or missing. Editing goes through
 * a modal properties dialog or a property-grid spec.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;


namespace Zenranix.Modeler.MicroFlows
{
	// *********************************************** Document definition *********************************************** //

	[DebuggerDisplay("Microflow {Name}")]
	[ModelClass("Microflows", "Microflow")]
	public class Microflow : MicroflowBase, ICustomPropertiesProvider, IHasTexts, IMicroflow
	{
		// When adding an allowed return type, update the DataType window (search for microflows etc) and check what the side effects are.

		private static readonly DataTypeKind[] ALLOWED_MICROFLOW_RETURN_TYPES = new[] { DataTypeKind.Object, DataTypeKind.List, DataTypeKind.Binary, DataTypeKind.Boolean, DataTypeKind.DateTime, DataTypeKind.Enumeration, DataTypeKind.Float, DataTypeKind.Integer, DataTypeKind.String, DataTypeKind.Void };

        /// <summary>
        /// Module roles allowed to call this microflow. The same list instance is persisted through
        /// DbAllowedRoleIds with security retention and exposed through AllowedRoleIds.
        /// </summary>
        private readonly UndoAwareList<ModuleRoleIdentifier> allowedRoleIds;
        private readonly UndoAware<bool> _allowConcurrentExecution;
		/// <summary>
		/// Not readonly, because the internal setter of ConcurrenyErrorMessageText can replace the
		/// whole Text object.
		/// </summary>
		private Text concurrencyErrorMessageText;
        /// <summary>
        /// Null means no error microflow is set; Check then requires a non-empty error message
        /// instead.
        /// </summary>
        private readonly UndoAware<MicroflowIdentifier> _concurrencyErrorMicroFlowId;

		public Microflow(IFolder container, string name)
			: base(container, name, false)
		{
            // Init Undo Aware fields, do not inline otherwise objects are tied to the Microflow undo manager
		    allowedRoleIds = new UndoAwareList<ModuleRoleIdentifier>(this);
            // Defaults: concurrent execution is allowed, the message is empty and there is no
            // error microflow.
            _allowConcurrentExecution = new UndoAware<bool>(this, true);
            concurrencyErrorMessageText = new Text(this, "");
            _concurrencyErrorMicroFlowId = new UndoAware<MicroflowIdentifier>(this, null);
		}

		protected Microflow(FolderBase container)
			: this(container, "")
		{
		}

		/// <summary>
		/// Chains through the FolderBase constructor with a null container and an empty name, so
		/// every constructor path ends in the one that creates the undo-aware fields.
		/// </summary>
		protected Microflow()
			: this(null)
		{
		}

		[ModelProperty("AllowedModuleRoles", RetentionType.Security)]
		protected UndoAwareList<ModuleRoleIdentifier> DbAllowedRoleIds { get { return allowedRoleIds; } }

		public IList<ModuleRoleIdentifier> AllowedRoleIds
		{
			// Returns the live list rather than a copy; SetAllowedRoles is the path that groups a
			// replacement into a single named undo step.
			get { return allowedRoleIds; }
		}

		public void SetAllowedRoles(IEnumerable<ModuleRoleIdentifier> roleIds)
		{
			// Clear and AddRange run inside one PropDo, so undoing restores the previous set of
			// roles in one step.
			UndoManager.PropDo(this, "allowed roles", delegate
			{
				allowedRoleIds.Clear();
				allowedRoleIds.AddRange(roleIds);
			});
		}

		[ModelProperty("ModelerAllowedUserRoles", RetentionType.Transient)]
		public IList<UserRoleIdentifier> AllowedUserRoleIds
		{
			// Transient, so it is not stored; it is computed anew from this microflow on every
			// read.
			get { return SecuredDocumentUtil.GetAllowedUserRoleIds(this); }
		}

		[ModelProperty("AllowConcurrentExecution", RetentionType.Document)]
		public bool AllowConcurrentExecution
		{
			get { return _allowConcurrentExecution.Value; }
			set
			{
				UndoManager.PropDo(this, "concurrent execution", delegate
				{
					_allowConcurrentExecution.Value = value;
				});
			}
		}

		public string ConcurrencyErrorMessage
		{
			// The message is held in a Text object, and this string property reads and writes its
			// CurrentText.
			get { return concurrencyErrorMessageText.CurrentText; }
			set
			{
				UndoManager.PropDo(this, "concurrent error message", delegate
				{
					concurrencyErrorMessageText.CurrentText = value;
				});
			}
		}
        
        [ModelProperty("ConcurrenyErrorMessage", RetentionType.Document)]
		public Text ConcurrenyErrorMessageText
		{
			get { return concurrencyErrorMessageText; }
			// Replaces the Text instance directly, outside any PropDo undo step.
			internal set { concurrencyErrorMessageText = value; }
		}

        [ModelProperty("ConcurrencyErrorMicroflow", RetentionType.Document)]
        public MicroflowIdentifier ConcurrencyErrorMicroflowId
        {
            get { return _concurrencyErrorMicroFlowId.Value; }
            set
            {
                UndoManager.PropDo(this, "concurrency error microflow", delegate
                {
                    _concurrencyErrorMicroFlowId.Value = value;
                });
            }
        }

		public MicroflowIdentifier Identifier
		{
			// Built fresh on each read from the module identifier and the current Name, so
			// renaming the microflow changes the identifier that Check looks up.
			get { return new MicroflowIdentifier(GetModule().Identifier, Name); }
		}

		public override DataTypeKind[] GetAllowedReturnTypes()
		{
			return ALLOWED_MICROFLOW_RETURN_TYPES;
		}

		public override string GetHelpPageName()
		{
			return "Microflows";
		}

		public override void CollectUsages(Usages usages)
		{
			base.CollectUsages(usages);

			// Each allowed role and the error microflow id are reported as usages made by this
			// microflow.
			foreach (var id in allowedRoleIds)
				usages.AddUsage(this, id);
            usages.AddUsage(this, ConcurrencyErrorMicroflowId);
		}

		public void CollectTexts(TextOccurrences occurrences)
		{
			occurrences.AddOccurrence(this, concurrencyErrorMessageText);
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

            // Roles on a microflow that no navigation, page or published app service needs only
            // produce a warning, not an error.
            if (AllowedRoleIds.Any() && !problems.Usages.IdsThatNeedModuleRoles.Contains(Identifier))
            {
                problems.AddWarning(
                    "Microflow '{0}' is accessible through the server API because it specifies allowed roles. This is unnecessary because the microflow is not used from navigation, a page or a published app service.",
                    Identifier)
                    .At(this);
            }

            // When concurrent execution is disallowed, a missing error microflow makes an empty
            // message an error. A set error microflow is resolved and checked for a signature with
            // no parameters and DataType.Unknown as the return type.
            if (!AllowConcurrentExecution)
            {
                if (ConcurrencyErrorMicroflowId == null)
                {
                    concurrencyErrorMessageText.
                        ErrorIfEmpty(
                            problems, this, "", "If concurrent execution is disallowed, either an error message or microflow must be set.");
                }
                else
                {
                    IMicroflow errorMicroflow = IdentifierUtil.Resolve<IMicroflow>(ConcurrencyErrorMicroflowId, this);

                    var checkMicroflowSignatureResult = MicroflowUtil.CheckSignature(errorMicroflow, new List<DataType>(), DataType.Unknown);
                    if (checkMicroflowSignatureResult.Failed)
                    {
                        problems.AddError(checkMicroflowSignatureResult)
                            .AtProperty(this, "Error microflow")
                            .At(errorMicroflow); // since the problem is visible at the microflow, add the location to show the details
                    }
                }
            }


			var projectType = GetProject().Security.SecurityLevel;

            // This relies on the order of the SecurityLevel values: CheckFormsAndMicroflows and
            // every level after it count as secured.
            var isSecured = projectType >= Projects.Security.SecurityLevel.CheckFormsAndMicroflows;

			// Example: in a project whose level is CheckFormsAndMicroflows or higher, a microflow
			// that is used from a page but has zero allowed roles gets this error. Below that
			// level the check is skipped.
			if (isSecured && problems.Usages.IdsThatNeedModuleRoles.Contains(Identifier) && AllowedRoleIds.Count == 0)
			{
				problems.AddError("At least one allowed role must be selected if " +
								  "the microflow is used from navigation, a page or a published app service.").At(this);
			}
			// Runs whatever the list holds, including an empty list, through the shared check that
			// the selected roles are valid.
			SecuredDocumentUtil.CheckAllowedRolesValid(this, problems);
		}

		public void CheckSecurity(ISecurityCheckInfo info)
		{
			// The begin action does nothing; only the per-object action runs, passing the same
			// info to each object's CheckSecurity.
			Action<Microflow> beginAction = m => { };
            ForeachObjectDo(beginAction, obj => obj.CheckSecurity(info));
		}

		internal override void EditProperties()
		{
			// The using block disposes the modal dialog once ShowDialog returns.
			using (var dlg = new MicroflowPropertiesForm(this))
				dlg.ShowDialog();
		}

		public ICustomTypeDescriptor GetCustomProperties()
		{
			return PropertiesControl.GetCustomTypeDescriptor(new MicroflowGridSpec(this), this);
		}
	}
}
