/*
 * Gathers FileSystemSnapshotInfo entries for a path and returns them as a list.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.Deployment
{
    public interface IFileSystemInfoCollector
    {
		IList<FileSystemSnapshotInfo> GetFileSystemInfos(string path);
    }
}
