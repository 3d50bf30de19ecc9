using System;
using System.Collections.Generic;
using Xunit;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The start's command line (CommandLineHandler, as WindowsGUI's Shown handler makes it): an
    /// App Store id that is no Guid, and two options at once, each give the problem and the usage.
    /// A project path is the start's own test (StartTests).
    /// </summary>
    public class CommandLineHandlerTests
    {
        /// <summary>The dialogs, noting the messages they are given.</summary>
        private sealed class Messages : List<string>, IDialogs
        {
            public void Info(string text)
            {
                Add(text);
            }

            public void Info(string text, string details)
            {
                Add(text);
            }

            public TEnum AskQuestion<TEnum>(string question, TEnum defaultButton) { throw new NotSupportedException(); }
            public TEnum AskInfo<TEnum>(string question, TEnum defaultButton) { throw new NotSupportedException(); }
            public bool AskWarning(string question) { throw new NotSupportedException(); }
            public TEnum AskWarning<TEnum>(string question, TEnum defaultButton) { throw new NotSupportedException(); }
            public bool ProgressDo(bool reportsProgress, bool supportsCancellation, Action<IProgressInfo> action) { throw new NotSupportedException(); }
        }

        [Fact]
        public void ABadAppStoreIdAndTwoOptionsAtOnceGiveTheUsage()
        {
            var messages = new Messages();
            var handler = new CommandLineHandler(new ProjectOpener(), messages);

            handler.HandleCommandLineOptions(true, new[] { "-appstore=not-a-guid" });
            handler.HandleCommandLineOptions(true, new[] { "-appstore=" + Guid.NewGuid(), "-teamserver=" + Guid.NewGuid() });

            Assert.Equal(2, messages.Count);
            Assert.StartsWith("Problem: App Store app ID is not a valid Guid.", messages[0]);
            Assert.StartsWith("Problem: You can either specify a file name or an App Store app ID or a Team Server project ID.", messages[1]);
            foreach (var message in messages)
            {
                Assert.Contains("Usage: Modeler.exe [OPTIONS] [FILEPATH]", message);
                Assert.Contains("--appstore=VALUE", message);
                Assert.Contains("--teamserver=VALUE", message);
            }
        }
    }
}
