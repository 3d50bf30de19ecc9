/*
 * Defines the searchable sources for a project-wide text search, each exported as a FindTextQuery.
 * Each query reports every candidate string, paired with the object it belongs to, to the supplied
 * match callback, which does the actual matching. Most queries walk the user modules. The user
 * interface texts query instead reads all collected project texts, system module included. The
 * queries differ in what they read: microflow captions, documentation and variable names,
 * microflow expressions, OQL data set queries, XPath constraints in domain models and documents,
 * and user interface texts. Each query also reports its own Weight.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.XPathConstraints;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Common
{
    [Export(typeof(FindTextQuery))]
    public class FindMicroflows : FindTextQuery
    {
        public override string Name { get { return "Microflow captions and documentation"; } }

        /// <summary>
        /// Only documents directly in each user module are visited, because subfolders are excluded
        /// by reading the module's own Documents.
        /// </summary>
        public override void PerformQuery(Action<IDocumentObject, String> match)
        {
            foreach (var module in ModelerGui.Instance.Project.UserModules)
            {
                foreach (var microflow in module.Documents.OfType<MicroflowBase>())
                {
                    // The type tests below run in order, and each branch returns after reporting,
                    // so an object matches at most one of them.
                    microflow.ForeachObjectDo(null, mfo =>
                    {
                        // Any object that defines a variable reports its variable name before the
                        // type tests, so an action activity can report both its variable name and
                        // its caption.
                        var variableDefinition = VariableSourceUtil.GetVariableDefinition(mfo);
                        if (variableDefinition != null)
                            match(mfo, variableDefinition.Name);
                        var actionActivity = mfo as ActionActivity;
                        if (actionActivity != null)
                        {
                            match(actionActivity, actionActivity.Caption);
                            match(actionActivity, actionActivity.Documentation);
                            // Texts specific to the action are reported against the action object
                            // itself, not against the activity that holds it.
                            SearchAction(actionActivity, match);
                            return;
                        }

                        var annotation = mfo as Annotation;
                        if (annotation != null)
                        {
                            match(annotation, annotation.Caption);
                            return;
                        }

                        var exclusiveSplit = mfo as ExclusiveSplit;
                        if (exclusiveSplit != null)
                        {
                            match(exclusiveSplit, exclusiveSplit.Caption);
                            match(exclusiveSplit, exclusiveSplit.Documentation);
                            return;
                        }

                        // Inheritance splits, parameters, loops and end events report only their
                        // documentation; no caption is read for them.
                        var inheritanceSplit = mfo as InheritanceSplit;
                        if (inheritanceSplit != null)
                        {
                            match(inheritanceSplit, inheritanceSplit.Documentation);
                            return;
                        }

                        var microflowParameter = mfo as MicroflowParameter;
                        if (microflowParameter != null)
                        {
                            match(microflowParameter, microflowParameter.Documentation);
                            return;
                        }

                        var loopActivity = mfo as LoopedActivity;
                        if (loopActivity != null)
                        {
                            match(loopActivity, loopActivity.Documentation);
                            return;
                        }

                        var endEvent = mfo as EndEvent;
                        if (endEvent != null)
                        {
                            match(endEvent, endEvent.Documentation);
                        }
                    });
                }
            }
        }

        public override float Weight
        {
            get { return 3.0f; }
        }

        /// <summary>
        /// Only actions that implement ISearchableAction add texts; other actions add nothing
        /// beyond the activity's own caption and documentation.
        /// </summary>
        static void SearchAction(ActionActivity actionActivity, Action<IDocumentObject, String> match)
        {
            var action = actionActivity.Action;
            var searchableAction = action as ISearchableAction;
            if (searchableAction != null)
                foreach (var text in searchableAction.Texts)
                    match(action, text);
        }
    }

    [Export(typeof(FindTextQuery))]
    public class FindTextInMicroflowExpressions : FindTextQuery
    {
        public override string Name { get { return "Microflow expressions"; } }

        public override void PerformQuery(Action<IDocumentObject, String> match)
        {
            foreach (var module in ModelerGui.Instance.Project.UserModules)
            {
                foreach (var microflow in module.Documents.OfType<MicroflowBase>())
                {
                    HandleMicroflow(match, microflow);
                }
            }
        }

        public override float Weight
        {
            get { return 5.0f; }
        }

        private static void HandleMicroflow(Action<IDocumentObject, String> match, MicroflowBase microflow)
        {
            // Visits each MicroFlowExpression property in the microflow; unset expressions are
            // skipped, and the owner is cast to IDocumentObject, which throws InvalidCastException
            // if it is not one.
            microflow.ForEachPrimitivePropertyDo<MicroFlowExpression>((obj, expr) =>
            {
                if (expr != null)
                    match((IDocumentObject)obj, expr.ToString());
            });
        }
    }

    [Export(typeof(FindTextQuery))]
    public class FindTextInOqls : FindTextQuery
    {
        public override string Name { get { return "OQL Queries"; } }

        public override void PerformQuery(Action<IDocumentObject, String> match)
        {
            foreach (var module in ModelerGui.Instance.Project.UserModules)
            {
                foreach (var dataSet in module.Documents.OfType<DataSet>())
                {
                    HandleDataSet(match, dataSet);
                }
            }
        }

        public override float Weight
        {
            get { return 7.0f; }
        }

        private static void HandleDataSet(Action<IDocumentObject, String> match, DataSet dataSet)
        {
            // Reports only data sets whose source is OQL and whose query is set; the whole query
            // text is reported against the data set, not the source.
            var oqlDataSetSource = dataSet.Source as OqlDataSetSource;
            if (oqlDataSetSource != null && oqlDataSetSource.Query != null)
                match(dataSet, oqlDataSetSource.Query.ToString());
        }
    }

    [Export(typeof(FindTextQuery))]
    public class FindTextInXPaths : FindTextQuery
    {
        public override string Name { get { return "XPaths"; } }

        public override void PerformQuery(Action<IDocumentObject, String> match)
        {
            foreach (var module in ModelerGui.Instance.Project.UserModules)
            {
                // The module's domain model is searched in addition to its named documents.
                HandleDocument(match, module.DomainModel);
                // Despite the loop variable's name, every named document in the module is
                // searched, not only data sets.
                foreach (var dataSet in module.Documents.OfType<NamedDocument>())
                {
                    HandleDocument(match, dataSet);
                }
            }
        }

        public override float Weight
        {
            get { return 6.0f; }
        }

        private static void HandleDocument(Action<IDocumentObject, String> match, IStorageObject document)
        {
            document.ForEachPrimitivePropertyDo<XPathConstraint>((obj, constraint) =>
            {
                // Unset constraints are skipped; the owning object is cast to IDocumentObject,
                // which throws InvalidCastException if it is not one.
                if (constraint != null)
                    match((IDocumentObject)obj, constraint.ToString());
            });
        }
    }

    [Export(typeof(FindTextQuery))]
    public class FindUserInterfaceTexts : FindTextQuery
    {
        public override string Name
        {
            get { return "User interface texts (labels, button captions, menu items etcetera)"; }
        }

        public override void PerformQuery(Action<IDocumentObject, String> match)
        {
            // Including the system module asks for every text occurrence in the project, not a filtered subset.
            TextOccurrences textOccurrences = ModelerGui.Instance.Project.CollectTexts(includeSystemModule: true);
            foreach (TextOccurrence textOccurrence in textOccurrences.Occurrences)
            {
                // Each occurrence is reported against its focus object rather than the object that
                // holds the text, and uses the text's current value.
                match(textOccurrence.FocusObject, textOccurrence.Text.CurrentText);
            }
        }

        public override float Weight
        {
            get { return 1.0f; }
        }
    }
}
