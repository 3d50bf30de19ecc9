/*
 * Runs the steps of a process in order on a worker thread and mirrors their progress in a modal
 * dialog. The worker marshals every change to controls onto the dialog's thread through OnUI, and
 * runs steps that are not marked as background there too, through RunOnUI. Steps report back
 * through the nested ProgressInfo, whose cancel flag the Cancel button sets and the worker reads
 * after each step. When the loop ends, stops on cancel or catches a step's exception, the worker
 * records Completed or Error, sets finished and closes the dialog; ProgressUtil then reads those
 * two properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// The progress dialog: runs the steps of a process one after another on a worker thread, lists the
    /// steps (when there is more than one) with their state, shows the current message and progress, and
    /// closes itself when the last step finished, a step cancelled or a step failed.
    /// </summary>
    public class ProgressForm : Form
    {
        /// <summary>
        /// Icons drawn on first use and kept for the life of the process; GetStepIcon locks this
        /// dictionary because it is static and may be reached from more than one thread.
        /// </summary>
        private static readonly Dictionary<StepState, Image> stepIcons = new Dictionary<StepState, Image>();

        private readonly IProcess process;
        private readonly ListView lstSteps;
        private readonly Label lblMessage;
        private readonly ProgressBar progressBar;
        private readonly Button btnCancel;
        private readonly ProgressInfo info;
        private Thread worker;
        /// <summary>
        /// Set by the worker just before it closes the dialog; until then OnFormClosing refuses a
        /// close with the user-closing reason.
        /// </summary>
        private volatile bool finished;

        public ProgressForm(IProcess process)
        {
            this.process = process;
            info = new ProgressInfo(this);

            Text = process.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ControlBox = false;
            ClientSize = new Size(420, 10);

            int y = 12;
            // The step list only appears for two or more steps; with one step lstSteps stays null
            // and SetItemState skips it.
            if (process.Steps.Count > 1)
            {
                var images = new ImageList();
                // The image list holds one icon per state, keyed by the state's name, so a list
                // item can switch icons by setting its ImageKey to state.ToString().
                foreach (StepState state in Enum.GetValues(typeof(StepState)))
                {
                    images.Images.Add(state.ToString(), GetStepIcon(state));
                }
                lstSteps = new ListView
                {
                    View = View.List,
                    SmallImageList = images,
                    Location = new Point(12, y),
                    Size = new Size(396, Math.Min(20 * process.Steps.Count + 8, 200)),
                    Enabled = false
                };
                foreach (ProcessStep step in process.Steps)
                {
                    lstSteps.Items.Add(new ListViewItem(step.Title, step.State.ToString()));
                }
                Controls.Add(lstSteps);
                y = lstSteps.Bottom + 8;
            }
            lblMessage = new Label { Location = new Point(12, y), Size = new Size(396, 32), AutoEllipsis = true };
            Controls.Add(lblMessage);
            y = lblMessage.Bottom + 4;
            progressBar = new ProgressBar { Location = new Point(12, y), Size = new Size(396, 20), Style = ProgressBarStyle.Marquee };
            Controls.Add(progressBar);
            y = progressBar.Bottom + 8;
            // The button is created even when cancelling is not allowed, only disabled and hidden,
            // so the click handler and the final height below can rely on it.
            btnCancel = new Button { Text = "Cancel", Location = new Point(333, y), Size = new Size(75, 23), Enabled = process.AllowCancel, Visible = process.AllowCancel };
            btnCancel.Click += (s, e) =>
            {
                // Cancelling only sets a flag: the running step goes on until it checks the flag
                // or returns, and the worker stops before the next step.
                info.RequestCancel();
                btnCancel.Enabled = false;
                lblMessage.Text = "Cancelling...";
            };
            Controls.Add(btnCancel);
            // The dialog ends 12 pixels under its last visible control: the Cancel button when it
            // is shown, otherwise the progress bar.
            ClientSize = new Size(420, (process.AllowCancel ? btnCancel.Bottom : progressBar.Bottom) + 12);
        }

        /// <summary>
        /// True when every step ran to its end and none cancelled.
        /// </summary>
        public bool Completed { get; private set; }

        /// <summary>
        /// The exception a step threw, if any; the remaining steps are not run.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// The icon that shows a step's state (also used by lists of wizard steps).
        /// </summary>
        public static Image GetStepIcon(StepState state)
        {
            lock (stepIcons)
            {
                Image image;
                if (!stepIcons.TryGetValue(state, out image))
                {
                    image = DrawStepIcon(state);
                    stepIcons[state] = image;
                }
                return image;
            }
        }

        private static Image DrawStepIcon(StepState state)
        {
            var bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                switch (state)
                {
                    case StepState.Active:
                        g.FillPolygon(Brushes.RoyalBlue, new[] { new Point(4, 2), new Point(13, 8), new Point(4, 14) });
                        break;
                    case StepState.Completed:
                        using (var pen = new Pen(Color.ForestGreen, 2.5f))
                        {
                            g.DrawLines(pen, new[] { new Point(2, 8), new Point(6, 12), new Point(14, 3) });
                        }
                        break;
                    default:
                        g.FillEllipse(Brushes.Silver, 5, 5, 6, 6);
                        break;
                }
            }
            return bitmap;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The worker starts only once the dialog is shown, so its handle exists when the
            // worker calls Invoke; as a background thread it does not keep the application alive.
            worker = new Thread(RunSteps) { IsBackground = true, Name = "Progress: " + process.Title };
            // The apartment state can only be set before Start.
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
        }

        private void RunSteps()
        {
            try
            {
                for (int i = 0; i < process.Steps.Count; i++)
                {
                    ProcessStep step = process.Steps[i];
                    // A per-iteration copy of the index for the lambdas below.
                    int index = i;
                    OnUI(() => StartStep(index, step));
                    if (step.IsBackground)
                    {
                        step.Action(info);
                    }
                    else
                    {
                        RunOnUI(() => step.Action(info));
                    }
                    step.State = StepState.Completed;
                    OnUI(() => SetItemState(index, StepState.Completed));
                    // The check comes after the step is marked completed, so a cancelled step
                    // still shows as done, while the later steps keep their state.
                    if (info.Cancelled || info.CancellationPending)
                    {
                        break;
                    }
                }
                // False when a step cancelled; when a step throws, this line is skipped and
                // Completed keeps its default false.
                Completed = !info.Cancelled && !info.CancellationPending;
            }
            catch (Exception e)
            {
                Error = e;
            }
            // Must be set before Close is queued, or OnFormClosing would refuse the close.
            finished = true;
            OnUI(Close);
        }

        private void StartStep(int index, ProcessStep step)
        {
            step.State = StepState.Active;
            SetItemState(index, StepState.Active);
            lblMessage.Text = step.Title;
            progressBar.Style = ProgressBarStyle.Marquee;
        }

        private void SetItemState(int index, StepState state)
        {
            if (lstSteps != null)
            {
                lstSteps.Items[index].ImageKey = state.ToString();
            }
        }

        /// <summary>
        /// Runs a foreground step on the dialog's thread; its exception is thrown on the worker.
        /// </summary>
        private void RunOnUI(Action action)
        {
            // The step's exception is caught on the dialog's thread and thrown again here on the
            // worker, so it ends in RunSteps' catch and stops the remaining steps.
            Exception failure = null;
            Action guarded = () =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            };
            if (InvokeRequired)
            {
                Invoke(guarded);
            }
            else
            {
                guarded();
            }
            if (failure != null)
            {
                throw failure;
            }
        }

        private void OnUI(Action action)
        {
            // After the dialog is gone, updates are dropped instead of failing on a disposed form;
            // the two catches cover the form being closed during Invoke.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                try
                {
                    Invoke(action);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                action();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays until the worker finished its current step.
            if (!finished && e.CloseReason == CloseReason.UserClosing)
            {
                // Only the user-closing reason is refused; closes with other reasons, such as the
                // application shutting down, still go through.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private class ProgressInfo : IProgressInfo
        {
            private readonly ProgressForm form;
            /// <summary>
            /// Written by the Cancel button on the dialog's thread and read by the worker, hence
            /// volatile.
            /// </summary>
            private volatile bool cancellationPending;
            private volatile bool cancelled;

            public ProgressInfo(ProgressForm form)
            {
                this.form = form;
            }

            public void ReportMessage(string message)
            {
                form.OnUI(() => form.lblMessage.Text = message);
            }

            public void ReportProgress(int done, int total)
            {
                form.OnUI(() =>
                {
                    // The first report of numbers turns the marquee into a real bar; StartStep
                    // turns it back to marquee for the next step.
                    form.progressBar.Style = ProgressBarStyle.Continuous;
                    // The maximum is at least 1 and the value is clamped into 0 to Maximum: total
                    // 0 gives maximum 1, done 7 of 5 shows 5, and done -3 shows 0.
                    form.progressBar.Maximum = Math.Max(total, 1);
                    form.progressBar.Value = Math.Max(0, Math.Min(done, form.progressBar.Maximum));
                });
            }

            public bool Cancelled
            {
                get { return cancelled; }
                set { cancelled = value; }
            }

            public bool CancellationPending
            {
                get { return cancellationPending; }
            }

            public void RequestCancel()
            {
                cancellationPending = true;
            }
        }
    }
}
