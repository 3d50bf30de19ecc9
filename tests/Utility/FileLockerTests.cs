using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Main.FileSystems;

namespace Zenranix.Modeler.Tests.Utility
{
    // A project file is opened by one Modeler at a time: the lock is "(project).mpr.lock" beside it.
    public class FileLockerTests
    {
        [Fact]
        public void LockIsTakenOnceAndGivenBack()
        {
            var projectFile = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid() + ".mpr");

            Assert.True(FileLocker.AcquireLock(projectFile));
            Assert.True(File.Exists(projectFile + ".lock"));
            Assert.False(FileLocker.AcquireLock(projectFile));

            FileLocker.ReleaseLock(projectFile);
            Assert.False(File.Exists(projectFile + ".lock"));
            Assert.True(FileLocker.AcquireLock(projectFile));
            FileLocker.ReleaseLock(projectFile);
        }
    }
}
