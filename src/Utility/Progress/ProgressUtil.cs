using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// Runs work with a progress dialog. A step's exception reaches the caller as a ProgressException
    /// whose InnerException is the step's own.
    /// </summary>
    public static class ProgressUtil
    {
        /// <summary>
        /// Runs the steps of the process; true when all of them completed, false when one cancelled.
        /// </summary>
        public static bool Run(IProcess process)
        {
            using (var form = new ProgressForm(process))
            {
                IWin32Window owner = Dialogs.MainForm;
                if (owner != null && !((Control)owner).IsDisposed && ((Control)owner).Visible)
                {
                    form.ShowDialog(owner);
                }
                else
                {
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                }
                if (form.Error != null)
                {
                    throw new ProgressException("An error occurred during '" + process.Title + "': " + form.Error.Message, form.Error);
                }
                return form.Completed;
            }
        }

        public static void Do(string message, Action action)
        {
            Do<object>(message, () =>
            {
                action();
                return null;
            });
        }

        public static T Do<T>(string message, Func<T> func)
        {
            T result = default(T);
            var process = new Process(message, false);
            process.AddStep(message, true, info => result = func());
            Run(process);
            return result;
        }
    }
}
