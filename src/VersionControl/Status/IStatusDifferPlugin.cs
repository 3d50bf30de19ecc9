/*
 * Plugin where CanGetFocusObject tests an MprObject and GetFocusObject returns a focus object for
 * it, given its containers and a list of path strings.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.VersionControl.Status
{
    public interface IStatusDifferPlugin
    {
        bool CanGetFocusObject(MprObject mprObject);

        MprObject GetFocusObject(MprObject mprObject, IEnumerable<MprObject> containers, List<string> path);
    }
}
