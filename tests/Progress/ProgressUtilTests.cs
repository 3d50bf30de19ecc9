/*
 * Runs ProgressUtil over small in-memory processes and checks three outcomes. Steps run in the
 * order they were added, and Run returns true. A step that sets Cancelled makes Run return false
 * before any later step runs. Do either hands back its function's result or rethrows a failure as
 * a ProgressException.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Tests.Progress
{
    public class ProgressUtilTests
    {
        [Fact]
        public void StepsRunInOrderWithTheirMessages()
        {
            var ran = new List<string>();
            var process = new Process("Work", false);
            process.AddStep("First", false, info => ran.Add("first"));
            process.AddStep("Second", true, info =>
            {
                info.ReportMessage("halfway");
                info.ReportProgress(1, 2);
                ran.Add("second");
            });
            Assert.True(ProgressUtil.Run(process));
            // The list records the order of the calls, so a skipped or reordered step fails here.
            Assert.Equal(new[] { "first", "second" }, ran);
        }

        [Fact]
        public void ACancelledStepStopsTheProcess()
        {
            var ran = new List<string>();
            var process = new Process("Work", true);
            process.AddStep("First", false, info => info.Cancelled = true);
            process.AddStep("Second", false, info => ran.Add("second"));
            Assert.False(ProgressUtil.Run(process));
            Assert.Empty(ran);
        }

        [Fact]
        public void AFailingStepReachesTheCallerAsProgressException()
        {
            var failure = new InvalidOperationException("disk full");
            var e = Assert.Throws<ProgressException>(() => ProgressUtil.Do<int>("Saving...", () => { throw failure; }));
            // Same rather than Equal: the wrapped object must be the very one that was thrown.
            Assert.Same(failure, e.InnerException);
            Assert.Equal(42, ProgressUtil.Do("Computing...", () => 42));
        }
    }
}
