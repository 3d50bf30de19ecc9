using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Storage.Mpr
{
    public static partial class MprLoader
    {
        /// <summary>
        /// Every unit of the project file. With withContents false only where the units sit and
        /// their hashes are read, which is enough to tell which units changed.
        /// </summary>
        public static MprInfo LoadMpr(string filePath, IProgressInfo info, bool withContents)
        {
            if (info != null)
                info.ReportMessage("Reading " + System.IO.Path.GetFileName(filePath) + "...");
            return new MprInfo(ReadAll(filePath, withContents));
        }
    }
}
