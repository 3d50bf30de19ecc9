/*
 * Searches every microflow in the user modules for object actions (create, retrieve, change,
 * commit, delete and rollback) whose target variable has the chosen entity as its type.
 * CollectControls binds the form to private fields. Six booleans pick the action kinds, and Trool
 * fields narrow each kind by commit, events, refresh, items or retrieval source. ValidateSearch
 * must succeed before PerformQuery runs. PerformQuery resets filters that cannot apply, then runs
 * one finder per selected kind, and each finder hands a predicate to FindActions, which scans
 * every action activity and appends matches to one shared result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows.Actions.Object.Create;
using Zenranix.Modeler.MicroFlows.Actions.Object.Commit;
using Zenranix.Modeler.MicroFlows.Actions.Object.CreateChange;
using Zenranix.Modeler.MicroFlows.Actions.Object.Delete;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Rollback;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Defines the Find MicroflowActions action.
    /// </summary>
    [Export(typeof(IFindQuery))]
    public class FindMicroflowActions : FindQueryBase
    {
    /// <summary>
        /// Gets or sets the Entity of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        public IEntity Entity { get; set; }
        /// <summary>
        /// Name and Info are fixed strings returned through the FindQueryBase overrides and do not
        /// depend on any search setting.
        /// </summary>
        public override string Name { get { return "microflow actions"; } }
public override string Info { get { return "Searches for microflow actions that perform operations on objects of a given entity."; } }

        /// <summary>
        /// Gets or sets the find create on entity of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool create;
        /// <summary>
        /// Gets or sets the find create commit of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool createCommit = Trool.Both;
        /// <summary>
        /// Gets or sets the find create events of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool createEvents = Trool.Both;
        /// <summary>
        /// Gets or sets the find create refresh of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool createRefresh = Trool.Both;
        /// <summary>
        /// Gets or sets the find create items of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool createItems = Trool.Both;

        /// <summary>
        /// Gets or sets the find retrieve of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool retrieve;
        /// <summary>
        /// Gets or sets the find retrieve by association of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool retrieveByAssociation = Trool.Both;

        /// <summary>
        /// Gets or sets the find change of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool change;
        /// <summary>
        /// Gets or sets the find change commit of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool changeCommit = Trool.Both;
        /// <summary>
        /// Gets or sets the find change events of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool changeEvents = Trool.Both;
        /// <summary>
        /// Gets or sets the find change refresh of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool changeRefresh = Trool.Both;
        /// <summary>
        /// Gets or sets the find change items of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool changeItems = Trool.Both;

        /// <summary>
        /// Gets or sets the find commit of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool commit;
        /// <summary>
        /// Gets or sets the find commit events of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool commitEvents = Trool.Both;
        /// <summary>
        /// Gets or sets the find commit refresh of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool commitRefresh = Trool.Both;

        /// <summary>
        /// Gets or sets the find delete of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool delete;
        /// <summary>
        /// Gets or sets the find delete refresh of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool deleteRefresh = Trool.Both;

        /// <summary>
        /// Gets or sets the find rollback of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private bool rollback;
        /// <summary>
        /// Gets or sets the find rollback refresh of this <see cref="FindMicroflowActions" />. 
        /// </summary>
        private Trool rollbackRefresh = Trool.Both;

        /// <summary>
        /// Collects the controls of this object instance.
        /// </summary>
        /// <param name="form">The form.</param>
        public override void CollectControls(FormSpec form)
        {
            // Entity is the only required input, and ValidateSearch rejects a search while it is
            // null. The selector offers entities from the project held by ModelerGui.Instance.
            form.AddSelector("Entity", e => CommonSelectors.SelectEntity(Zenranix.Modeler.ModelerGui.Instance.Project, e, false)).
                Get(() => Entity).
                Set(v => Entity = v);

            // All action checkboxes and their filters go into one group box, with each filter
            // placed right after the checkbox that enables it.
            var actions = form.AddGroupBox("Actions");

            actions.AddCheckBox("Create").
                Get(() => create).
                Set(v => create = v);

            // Editable receives the checkbox value as it is when CollectControls runs, so a filter
            // is editable only if its action was already checked when the form was built.
            // Trool.Both disables the filter, while Yes and No require the property to be set or
            // unset.
            actions.AddRadioButtonsEnum("Commit").
                Get(() => createCommit).
                Set(v => createCommit = v).
                Editable(create);

            // Events only apply to committed creates, so this option needs both the Create
            // checkbox and Commit set to Yes. PerformQuery also resets createEvents to Both
            // whenever createCommit is not Yes.
            actions.AddRadioButtonsEnum("With events").
                Get(() => createEvents).
                Set(v => createEvents = v).
                Editable(create && createCommit == Trool.Yes);

            actions.AddRadioButtonsEnum("Create refresh").
                Get(() => createRefresh).
                Set(v => createRefresh = v).
                Editable(create);

            // Filters on whether a create-and-change action sets any member values. A plain
            // CreateAction is always treated as having none.
            actions.AddRadioButtonsEnum("Changes").
                Get(() => createItems).
                Set(v => createItems = v).
                Editable(create);

            actions.AddCheckBox("Retrieve").
                Get(() => retrieve).
                Set(v => retrieve = v);

            // Maps the displayed retrieval choices onto retrieveByAssociation: Yes keeps
            // association retrieves, No keeps database retrieves and Both keeps every retrieve.
            var retrieveTypeOp = new KeyValueList<Trool>
            {
                { "By association", Trool.Yes },
                { "From database", Trool.No },
                { "Both", Trool.Both },
            };

            actions.AddRadioButtons("Retrieval type", retrieveTypeOp.Values, retrieveTypeOp.FindKey).
                Get(() => retrieveByAssociation).
                Set(v => retrieveByAssociation = v).
                Editable(retrieve);
            
            actions.AddCheckBox("Change").
                Get(() => change).
                Set(v => change = v);

            // The change filters mirror the create filters, but they are read by FindChanges
            // instead of ValidCreateAction.
            actions.AddRadioButtonsEnum("Commit").
                Get(() => changeCommit).
                Set(v => changeCommit = v).
                Editable(change);

            actions.AddRadioButtonsEnum("With events").
                Get(() => changeEvents).
                Set(v => changeEvents = v).
                Editable(change && changeCommit == Trool.Yes);

            actions.AddRadioButtonsEnum("Refresh in client").
                Get(() => changeRefresh).
                Set(v => changeRefresh = v).
                Editable(change);

            actions.AddRadioButtonsEnum("Changes").
                Get(() => changeItems).
                Set(v => changeItems = v).
                Editable(change);

            // Commit actions carry a plain WithEvents flag, so their events option depends only on
            // this checkbox and not on a separate commit option.
            actions.AddCheckBox("Commit object(s)").
                Get(() => commit).
                Set(v => commit = v);

            actions.AddRadioButtonsEnum("With events").
                Get(() => commitEvents).
                Set(v => commitEvents = v).
                Editable(commit);

            actions.AddRadioButtonsEnum("Refresh in client").
                Get(() => commitRefresh).
                Set(v => commitRefresh = v).
                Editable(commit);

            actions.AddCheckBox("Delete").
                Get(() => delete).
                Set(v => delete = v);

            actions.AddRadioButtonsEnum("Refresh in client").
                Get(() => deleteRefresh).
                Set(v => deleteRefresh = v).
                Editable(delete);

            actions.AddCheckBox("Rollback").
                Get(() => rollback).
                Set(v => rollback = v);

            actions.AddRadioButtonsEnum("Refresh in client").
                Get(() => rollbackRefresh).
                Set(v => rollbackRefresh = v).
                Editable(rollback);
        }

        /// <summary>
        /// Sets all six action-kind checkboxes at once, and every Trool filter keeps its current
        /// value.
        /// </summary>
        public void CheckAll(bool value)
        {
            create = value;
            retrieve = value;
            change = value;
            commit = value;
            delete = value;
            rollback = value;
        }

        /// <summary>
        /// Validates the search.
        /// </summary>
        /// <returns>the result from validation.</returns>
        public override Result ValidateSearch()
        {
            // The checks run in this order, so a missing entity is reported even when no action
            // kind is selected either.
            if (Entity == null)
            {
                return Result.Failure("Please select a valid entity.");
            }

            if (!create && !retrieve && !change && !commit && !delete && !rollback)
            {
                return Result.Failure("Please select at least one action type.");
            }

            return Result.Success();
        }

        /// <summary>
        /// Performs the query.
        /// </summary>
        /// <param name="project">The loaded project for which to perform the operation.</param>
        public override FindResultSet PerformQuery(IProject project)
        {
            // One result set collects matches from every selected action kind, appended in the
            // order create, retrieve, change, commit, delete, rollback.
            var result = new FindResultSet("Element");

            var results = result.Results;
            
            // simplify input conditions

            if (!create)
            {
                // Normalization writes back into the fields the form is bound to, so the reset
                // values persist after the search. An unchecked action's filters return to Both,
                // which leaves no stale choice behind.
                createCommit = createEvents = createRefresh = createItems = Trool.Both;
            }
            else if (createCommit != Trool.Yes)
            {
                // For example, createCommit No with createEvents Yes would reject every action,
                // because No requires an uncommitted action and Yes requires CommitEnum.Yes.
                // Resetting events to Both removes that contradiction.
                createEvents = Trool.Both;
            }

            if (!retrieve)
            {
                retrieveByAssociation = Trool.Both;
            }

            if (!change)
            {
                changeCommit = changeEvents = changeRefresh = changeItems = Trool.Both;
            }
            else if (changeCommit != Trool.Yes)
            {
                // The reasoning matches the create case: the events filter only matters when the
                // change filter requires a commit.
                changeEvents = Trool.Both;
            }

            if (!commit)
            {
                commitEvents = commitRefresh = Trool.Both;
            }

            if (!delete)
            {
                deleteRefresh = Trool.Both;
            }

            if (!rollback)
            {
                rollbackRefresh = Trool.Both;
            }

            // find the information

            if (create)
            {
                // Every finder appends to the same list, so results are grouped by action kind
                // rather than by microflow.
                FindCreates(Entity, results);
            }

            if (retrieve)
            {
                FindRetrieves(Entity, results);
            }

            if (change)
            {
                FindChanges(Entity, results);
            }

            if (commit)
            {
                FindCommits(Entity, results);
            }

            if (delete)
            {
                FindDeletes(Entity, results);
            }

            if (rollback)
            {
                FindRollbacks(Entity, results);
            }

            return result;
        }

        private void FindCreates(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var create = action as CreateAction;
                if (create != null)
                {
                    // A plain CreateAction has no commit or member options of its own, so it is
                    // checked as uncommitted with no items. It therefore never matches while
                    // createCommit, createEvents or createItems is Yes.
                    return ValidCreateAction(create, entity, create.VariableName, CommitEnum.No, create.RefreshInClient, false);
                }
                var createchange = action as CreateChangeAction;
                // A CreateChangeAction supplies its real commit mode and whether its Items list
                // has any entries. Any other action type returns false.
                return createchange != null && ValidCreateAction(createchange, entity, createchange.VariableName, createchange.Commit, createchange.RefreshInClient, createchange.Items.Any());
            });
        }

        /// <summary>
        /// Shared by both create kinds. All four Trool filters must pass before the variable lookup
        /// runs, so the cheap property tests come first.
        /// </summary>
        private bool ValidCreateAction(MicroflowAction createAction, IEntity entity, string variableName, CommitEnum commitType, bool refreshInClient, bool hasItems)
        {
            // Any commit mode other than CommitEnum.No counts as committing here. For example,
            // Trool.Yes accepts CommitEnum.Yes and every other value that is not No.
            if (createCommit == Trool.No && commitType != CommitEnum.No || createCommit == Trool.Yes && commitType == CommitEnum.No)
            {
                // commit conditions not satisfied.
                return false;
            }

            // Only CommitEnum.Yes counts as committing with events. A commit mode that is neither
            // Yes nor No passes createEvents No but fails createEvents Yes.
            if (createEvents == Trool.Yes && commitType != CommitEnum.Yes || createEvents == Trool.No && commitType == CommitEnum.Yes)
            {
                // event conditions not satisfied.
                return false;
            }

            if (createRefresh == Trool.No && refreshInClient || createRefresh == Trool.Yes && !refreshInClient)
            {
                // refresh in client conditions not satisfied;
                return false;
            }

            if (createItems == Trool.No && hasItems || createItems == Trool.Yes && !hasItems)
            {
                // items conditions not satisfied
                return false;
            }

            // The action stores only the variable name, so its type is looked up in the microflow
            // that owns the action. If no variable has that name, the action does not match.
            Variable variable = createAction.GetMicroflow().FindVariable(variableName);
            return variable != null && TypeMatchesEntity(variable.DataType, entity);
        }

        private void FindRetrieves(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var retr = action as RetrieveAction;
                if (retr == null)
                {
                    return false;
                }

                // Only the two listed source types are tested. With Yes, any source that is not a
                // DatabaseRetrieveSource passes, and with No, any source that is not an
                // AssociationRetrieveSource passes.
                if (retrieveByAssociation == Trool.Yes && retr.RetrieveSource is DatabaseRetrieveSource ||
                    retrieveByAssociation == Trool.No && retr.RetrieveSource is AssociationRetrieveSource)
                {
                    // retrieve source condition not satisfied;
                    return false;
                }

                // The retrieved variable may be an object or a list, since TypeMatchesEntity
                // accepts both.
                Variable variable = retr.GetMicroflow().FindVariable(retr.VariableName);
                return variable != null && TypeMatchesEntity(variable.DataType, entity);
            });
        }

        private void FindChanges(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var change = action as ChangeAction;
                if (change == null)
                {
                    return false;
                }

                // Applies the same commit and events rules as ValidCreateAction, using the
                // ChangeAction's own Commit value.
                if (changeCommit == Trool.No && change.Commit != CommitEnum.No || changeCommit == Trool.Yes && change.Commit == CommitEnum.No)
                {
                    return false;
                }

                if (changeEvents == Trool.Yes && change.Commit != CommitEnum.Yes || changeEvents == Trool.No && change.Commit == CommitEnum.Yes)
                {
                    return false;
                }

                if (changeRefresh == Trool.No && change.RefreshInClient || changeRefresh == Trool.Yes && !change.RefreshInClient)
                {
                    return false;
                }

                // Any entry in Items counts as setting member values, whatever the members are.
                var hasItems = (change.Items.Any());

                if (changeItems == Trool.No && hasItems || changeItems == Trool.Yes && !hasItems)
                {
                    return false;
                }

                // Unlike creates and retrieves, a change matches only when its variable is a
                // single object. A list variable is rejected here even though TypeMatchesEntity
                // would accept it.
                Variable variable = change.GetMicroflow().FindVariable(change.ChangeVariableName);
                if (variable != null && variable.DataType.IsObject)
                {
                    return TypeMatchesEntity(variable.DataType, entity);
                }
                return false;
            });
        }

        private void FindCommits(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var commit = action as CommitAction;
                if (commit == null)
                {
                    return false;
                }

                // The events filter reads the boolean WithEvents flag directly, so no commit-mode
                // check is needed for commit actions.
                if (commitEvents == Trool.Yes && !commit.WithEvents || commitEvents == Trool.No && commit.WithEvents)
                {
                    return false;
                }

                if (commitRefresh == Trool.No && commit.RefreshInClient || commitRefresh == Trool.Yes && !commit.RefreshInClient)
                {
                    return false;
                }
                
                // As with changes, only object variables can match, and list variables fall
                // through to false.
                Variable variable = commit.GetMicroflow().FindVariable(commit.CommitVariableName);
                if (variable != null && variable.DataType.IsObject)
                {
                    return TypeMatchesEntity(variable.DataType, entity);
                }
                return false;
            });
        }

        private void FindDeletes(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var delete = action as DeleteAction;
                if (delete == null)
                {
                    return false;
                }
                
                // Yes requires RefreshInClient to be set, No requires it to be clear, and Both
                // accepts either.
                if (deleteRefresh == Trool.No && delete.RefreshInClient|| deleteRefresh == Trool.Yes && !delete.RefreshInClient)
                {
                    return false;
                }

                // Delete variables may be an object or a list of the entity, since
                // TypeMatchesEntity accepts both.
                Variable variable = delete.GetMicroflow().FindVariable(delete.DeleteVariableName);
                return variable != null && TypeMatchesEntity(variable.DataType, entity);
            });
        }

        private void FindRollbacks(IEntity entity, List<FindResult> findResults)
        {
            FindActions(findResults, action =>
            {
                var rollback = action as RollbackAction;
                if (rollback == null)
                {
                    return false;
                }

                // The rollback refresh filter follows the same Yes, No and Both rule as the other
                // refresh filters.
                if (rollbackRefresh == Trool.No && rollback.RefreshInClient || rollbackRefresh == Trool.Yes && !rollback.RefreshInClient)
                {
                    return false;
                }

                // Like deletes, rollbacks match object and list variables alike.
                Variable variable = rollback.GetMicroflow().FindVariable(rollback.RollbackVariableName);
                return variable != null && TypeMatchesEntity(variable.DataType, entity);
            });
        }

        /// <summary>
        /// Accepts only object or list types. The final test is delegated to IsSpecializationOf on
        /// the entity of the variable's type, called with the searched entity.
        /// </summary>
        private static bool TypeMatchesEntity(DataType type, IEntity entity)
        {
            if (!type.IsObject && !type.IsList)
            {
                return false;
            }

            // An object or list type can still lack an entity, and such a type never matches.
            IEntity dataTypeEntity = type.Entity;
            if(dataTypeEntity == null)
            {
                return false;
            }

            return dataTypeEntity.IsSpecializationOf(entity);
        }

        /// <summary>
        /// Walks every MicroflowBase document in every user module of the project held by
        /// ModelerCore.Instance and flattens each microflow into its action activities. It then
        /// adds one FindResult per activity whose Action satisfies the predicate.
        /// </summary>
        private static void FindActions(List<FindResult> findResults, Predicate<MicroflowAction> predicate)
        {
            var project = Zenranix.Modeler.ModelerCore.Instance.Project;
            // Each result points to the microflow and the activity and is labelled with the
            // activity's TypeAndName text. Matches are appended after any entries already in
            // findResults.
            findResults.AddRange(
                from a in
                    (from module in project.UserModules
                        from microflow in module.GetDocuments<MicroflowBase>(false)
                        select new {module, microflow}).SelectMany(a => a.microflow.GetAll<ActionActivity>(),
                         (a, actionActivity) => new {a.module, a.microflow, actionActivity})
                where predicate(a.actionActivity.Action)
                select new FindResult(a.microflow, a.actionActivity, a.actionActivity.TypeAndName(false, true)));
        }
    }
}
