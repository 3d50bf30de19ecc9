/*
 * Forwards each IDialogs call unchanged to the static Utility.Dialogs helpers. Code that depends
 * on the IDialogs interface therefore reaches the same messages, questions and progress dialog as
 * it would by calling them directly.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

using System;

namespace Zenranix.Modeler.Core.Gui
{
    internal class DialogsAdapter : IDialogs
    {
        public void Info(string text)
        {
            Utility.Dialogs.Info(text);
        }

        public void Info(string text, string details)
        {
            Utility.Dialogs.Info(text, details);
        }

        public TEnum AskQuestion<TEnum>(string question, TEnum defaultButton)
        {
            return Utility.Dialogs.AskQuestion(question, defaultButton);
        }

        public TEnum AskInfo<TEnum>(string question, TEnum defaultButton)
        {
            return Utility.Dialogs.AskInfo(question, defaultButton);
        }

        public bool AskWarning(string question)
        {
            return Utility.Dialogs.AskWarning(question);
        }

        public TEnum AskWarning<TEnum>(string question, TEnum defaultButton)
        {
            return Utility.Dialogs.AskWarning(question, defaultButton);
        }

        /// <summary>
        /// Passes both flags and the action straight through, and returns whatever
        /// Utility.Dialogs.ProgressDo reports for the run.
        /// </summary>
        public bool ProgressDo(bool reportsProgress, bool supportsCancellation, Action<IProgressInfo> action)
        {
            return Utility.Dialogs.ProgressDo(
                reportsProgress,
                supportsCancellation,
                action);
        }
    }
}
