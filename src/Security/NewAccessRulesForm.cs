using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Dialog for new access rules of several entities at once: one set of module roles and rights
    /// that every rule gets. OK writes them to the rules (which the caller then adds to their
    /// entities); Cancel leaves the rules as they were.
    /// </summary>
    public class NewAccessRulesForm : FormsForm
    {
        public NewAccessRulesForm(IModule module, List<AccessRule> accessRules)
            : base(new NewAccessRulesFormSpec(module, accessRules))
        {
        }

        private class NewAccessRulesFormSpec : DefaultFormSpec
        {
            private readonly IModule module;
            private readonly List<AccessRule> accessRules;
            private string documentation = "";
            private List<ModuleRoleIdentifier> moduleRoleIds = new List<ModuleRoleIdentifier>();
            private bool allowCreate;
            private bool allowDelete;
            private MemberAccessRights memberAccessRights = MemberAccessRights.None;

            public NewAccessRulesFormSpec(IModule module, List<AccessRule> accessRules)
            {
                this.module = module;
                this.accessRules = accessRules;
            }

            public override string Title
            {
                get { return "New Access Rules"; }
            }

            public override int ControlMargin
            {
                get { return 180; }
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                grp.AddLabel("Access rules will be created for the following entities: " +
                             accessRules.Select(rule => rule.Container.GetEntity().Name).CommaSeparated());

                grp.AddGroupBox("Documentation")
                    .AddMultilineTextBox("Documentation")
                    .Get(() => documentation)
                    .Set(v => documentation = v)
                    .ShowLabel(false);

                grp.AddGroupBox("Rules apply to the following module roles")
                    .AddFormControl("Module roles", new ModuleRoleSelectorEditController(module, 103, true))
                    .Get(() => moduleRoleIds)
                    .Set(v => moduleRoleIds = v.ToList())
                    .ShowLabel(false);

                var table = grp.AddGroupBox("Create and delete rights").AddTable();
                table.AddColumn(160, true)
                    .AddCheckBox("Allow creating new objects")
                    .Get(() => allowCreate)
                    .Set(v => allowCreate = v);
                table.AddColumn(10, false)
                    .AddCheckBox("Allow deleting existing objects")
                    .Get(() => allowDelete)
                    .Set(v => allowDelete = v);

                // Without a grid per entity, one choice holds for every member of every entity,
                // and for members added later.
                var rights = new KeyValueList<MemberAccessRights>();
                rights.Add("None", MemberAccessRights.None);
                rights.Add("Read", MemberAccessRights.ReadOnly);
                rights.Add("Read, Write", MemberAccessRights.ReadWrite);
                grp.AddGroupBox("Member read and write rights")
                    .AddRadioButtons("Rights of all members", rights.Values, rights.FindKey)
                    .Get(() => memberAccessRights)
                    .Set(v => memberAccessRights = v);
            }

            /// <summary>
            /// A rule must grant at least one right: create, delete, or member access other than
            /// None.
            /// </summary>
            public override bool OnOKPressed()
            {
                if (!allowCreate && !allowDelete && memberAccessRights == MemberAccessRights.None)
                {
                    Dialogs.Error("No access rights specified.");
                    return false;
                }

                foreach (AccessRule accessRule in accessRules)
                {
                    accessRule.Documentation = documentation;
                    accessRule.SetModuleRoleIds(moduleRoleIds);
                    accessRule.AllowCreate = allowCreate;
                    accessRule.AllowDelete = allowDelete;
                    accessRule.DefaultMemberAccessRights = memberAccessRights;
                    accessRule.UpdateMemberAccesses();
                    // Goes through each member's setter, so Read, Write becomes Read for attributes
                    // that cannot be written.
                    accessRule.SetAllMemberAccess(memberAccessRights);
                    accessRule.FixFileDocumentAccess();
                }
                return true;
            }
        }
    }
}
