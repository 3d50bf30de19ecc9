/*
 * Supplies the debugger's variable tree lazily, fetching children from the debug client only when
 * a node is expanded. The root lists the variables of the current debug event. When an object or
 * list node is expanded for the first time, a background fetch starts and a single placeholder
 * child is shown. When the fetch finishes, the results are stored on the node and a
 * structure-changed event makes the tree ask again, so the cached members or objects are returned.
 * Only simple values are leaves, and a failed fetch is reported in an error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
    class VariablesTreeModel : TreeModelBase
    {
        private readonly DebuggerControl debuggerControl;
        private readonly DebugEvent debugEvent;

        public VariablesTreeModel(DebuggerControl debuggerControl, DebugEvent debugEvent)
        {
            this.debuggerControl = debuggerControl;
            this.debugEvent = debugEvent;
        }

        public override IEnumerable GetChildren(TreePath treePath)
        {
            if (treePath.IsEmpty())
            {
                // An empty path is the root, whose children are the variables reported by the
                // debug event; null is passed as the fallback value.
                return ObjectUtil.Apply(debugEvent, e => e.GetVariables(), (IEnumerable<DebuggerValue>)null);
            }

            // Once a fetch has filled Members or Objects, they are returned here, so the repeat
            // request after OnStructureChanged never fetches again.
            var objectValue = treePath.LastNode as ObjectValue;
            if (objectValue != null && objectValue.Members != null)
            {
                return objectValue.Members;
            }
            var listValue = treePath.LastNode as ListValue;
            if (listValue != null && listValue.Objects != null)
            {
                return listValue.Objects;
            }
            
            // A path of length 1 is a top-level variable, fetched by its name. Members that are
            // not SimpleValue are dropped, so the fetched object's children are all leaves.
            if (treePath.FullPath.Length == 1 && objectValue != null)
            {
                debuggerControl.ClientDoAsync(
                    client => {
                        objectValue.Members = client.GetObject(this.debugEvent.DebugId, objectValue.Name).Object.GetMembers().OfType<SimpleValue>().ToList();
                        OnStructureChanged(new TreePathEventArgs(treePath));
                    },
                    e => HandleError(e, "object variable '" + objectValue.Name + "'")
                );
                return GetRetrievingValue();
            }
            if (treePath.FullPath.Length == 1 && listValue != null)
            {
                debuggerControl.ClientDoAsync(
                    client =>
                    {
                        listValue.Objects = client.GetList(this.debugEvent.DebugId, listValue.Name).GetObjects().ToList();
                        OnStructureChanged(new TreePathEventArgs(treePath));
                    },
                    e => HandleError(e, "list variable '" + listValue.Name + "'")
                );
                return GetRetrievingValue();
            }
            // A path of length 2 is an object inside a list variable; the cast assumes the root
            // node is a ListValue. The object is fetched by the list's name and the object's
            // Index. The message shows Index+1, so Index 0 appears as "object 1".
            if (treePath.FullPath.Length == 2 && objectValue != null)
            {
                
                var listVariable = (ListValue) treePath.FullPath[0];
                debuggerControl.ClientDoAsync(
                    client =>
                    {
                        objectValue.Members = client.GetObjectFromList(this.debugEvent.DebugId, listVariable.Name, objectValue.Index).Object.GetMembers().OfType<SimpleValue>().ToList();
                        OnStructureChanged(new TreePathEventArgs(treePath));
                    },
                    e => HandleError(e, "object " + (objectValue.Index+1) + " in list variable '" + listVariable.Name + "'")
                );
                return GetRetrievingValue();
            }
            // Deeper paths, and nodes that are neither objects nor lists, have no children.
            return null;
        }

        private static void HandleError(Exception exception, string what)
        {
            Dialogs.Error("An error occurred while retrieving information for " + what + ".", exception.ToString());
        }

        private static IEnumerable GetRetrievingValue()
        {
            // The one-element placeholder shown while a fetch is pending; it disappears when the
            // structure-changed event makes the tree ask for the children again.
            return new SimpleValue(SimpleValueType.Placeholder, "(retrieving...)", "", "", null).Singleton();
        }

        public override bool IsLeaf(TreePath treePath)
        {
            return treePath.LastNode is SimpleValue;
        }
    }
}
