/*
 * Shows the project's errors and warnings in a dockable grid and keeps them current with a delayed
 * background check. Project and document events restart a timer. When it ticks, the timer stops
 * and BackgroundChecker runs. Its completion stores the result in latestProblems and queues a
 * refresh on the main form. UpdateUI filters that result by the three toggle buttons into
 * shownProblems, which the grid reads on each Rebuild. HasErrors, HasErrorsBackground and the
 * Check now button start any pending check at once and wait for it; both HasErrors methods count a
 * missing or failed result as having errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Common
{
    public class ErrorListControl : DockControls.ModelerDockControl, IErrorListControl
    {
        /// <summary>
        /// Runs the check asynchronously and reports through CheckCompleted; WaitUntilDone lets
        /// callers block until it finishes.
        /// </summary>
        private readonly BackgroundChecker backgroundChecker;
        /// <summary>
        /// Delays checks: each change restarts it and StartChecking stops it, so it fires at most
        /// once after AutoCheckDelay milliseconds without changes. While it is enabled, a change is
        /// still waiting to be checked, and BlockingCheck and HasErrorsBackground rely on that.
        /// </summary>
        private readonly Timer autoCheckTimer = new Timer ();

        /// <summary>
        /// Result of the last finished check. It is null when no check has finished, when the last
        /// check failed, or after the project closed or shutdown.
        /// </summary>
        private Problems latestProblems;
        /// <summary>
        /// The result UpdateUI last built rows from. The number column indexes into it, so row
        /// numbers stay consistent with the built rows even if latestProblems changes before the
        /// next refresh.
        /// </summary>
        private Problems displayedProblems;
        /// <summary>
        /// The filtered rows, read by the grid through the lambda given in InitGrid. The field is
        /// readonly, so the list is cleared and refilled in place.
        /// </summary>
        private readonly List<Problem> shownProblems;

        public ErrorListControl ()
        {
            autoCheckTimer.Tick += autoCheckTimer_Tick;
            backgroundChecker = new BackgroundChecker ();
            backgroundChecker.CheckCompleted += backgroundChecker_CheckCompleted;
            latestProblems = null;
            shownProblems = new List<Problem> ();

            InitializeComponent ();

            // Without an initialized core, the defaults from InitializeComponent stay: errors and
            // warnings shown, tab limit off.
            if (ModelerCore.IsInitalized)
            {
                btnShowErrors.Checked = ModelerGui.Instance.Settings.ShowErrors;
                btnShowWarnings.Checked = ModelerGui.Instance.Settings.ShowWarnings;
                btnLimitToCurrentTab.Checked = ModelerGui.Instance.Settings.LimitToCurrentTab;
            }
            messagesToolbar.Renderer = new ToolStripProfessionalRenderer (CustomProfessionalColors.Instance);

            InitGrid ();
        }

        /// <summary>
        /// The timer interval is read from settings here and again whenever AutoCheckDelay changes,
        /// so a new delay applies from the next restart.
        /// </summary>
        public override void Init (DockControls.IDockControlContainer container)
        {
            base.Init (container);
            ApplySettings ();
            ModelerGui.Instance.Settings.AutoCheckDelayChanged += ApplySettings;
        }

        /// <summary>
        /// Brings the list to the front, moves the selection one row down and presses the grid's
        /// default button for that row.
        /// </summary>
        public void NextError ()
        {
            DockControlContainer.ActivateDock (this);
            grdMessages.SelectNextRow ();
            grdMessages.PressDefaultButton ();
        }

        public void PreviousError ()
        {
            DockControlContainer.ActivateDock (this);
            grdMessages.SelectPreviousRow ();
            grdMessages.PressDefaultButton ();
        }

        /// <summary>
        /// Cancels any pending or running check and empties the list; with no result the tab title
        /// loses its count.
        /// </summary>
        public void Shutdown ()
        {
            StopChecking ();
            latestProblems = null;
            UpdateUI ();
        }

        /// <summary>
        /// Waits without a progress dialog. Starting the check is sent to the main form with
        /// Execute because the WinForms timer belongs to the UI thread. An enabled timer means a
        /// change is unchecked, so the check starts now instead of after the delay.
        /// </summary>
        public bool HasErrorsBackground ()
        {
            ModelerGui.Instance.MainForm.Execute (() =>
            {
                if (autoCheckTimer.Enabled)
                    StartChecking ();
            });
            backgroundChecker.WaitUntilDone ();
            // Null means no usable result, and that is reported as having errors.
            return latestProblems == null || latestProblems.ErrorCount > 0;
        }

        /// <summary>
        /// Same answer as HasErrorsBackground, but the wait happens behind a progress dialog.
        /// </summary>
        public bool HasErrors ()
        {
            BlockingCheck ();
            return latestProblems == null || latestProblems.ErrorCount > 0;
        }

        public Problems GetLatestProblems ()
        {
            return latestProblems;
        }

        /// <summary>
        /// If changes are waiting, the check starts at once instead of after the delay; in every
        /// case the progress dialog stays up until WaitUntilDone returns.
        /// </summary>
        private void BlockingCheck ()
        {
            if (autoCheckTimer.Enabled)
                StartChecking ();
            Dialogs.ProgressDo ("Checking for errors...", backgroundChecker.WaitUntilDone);
        }

        /// <summary>
        /// A running check is stopped first because it would describe the project before the
        /// change. The timer then holds off a new check until edits pause for the configured delay.
        /// </summary>
        private void RestartTimer ()
        {
            StopChecking ();
            autoCheckTimer.Start ();
        }

        /// <summary>
        /// Stopping the timer makes each restart fire once and clears the "change pending" state.
        /// </summary>
        private void StartChecking ()
        {
            autoCheckTimer.Stop ();
            UpdateProgressThingy (true);
            backgroundChecker.Start ();
        }

        private void StopChecking ()
        {
            autoCheckTimer.Stop ();
            backgroundChecker.Stop ();
            UpdateProgressThingy (false);
        }
        
        private void autoCheckTimer_Tick (object sender, EventArgs e)
        {
            StartChecking ();
        }

        private void ApplySettings ()
        {
            autoCheckTimer.Interval = ModelerGui.Instance.Settings.AutoCheckDelay;
        }

        /// <summary>
        /// A failed check leaves latestProblems null. The UI refresh and the exception report are
        /// queued on the main form with ExecuteAsync instead of running here.
        /// </summary>
        private void backgroundChecker_CheckCompleted (Result<Problems> result)
        {
            latestProblems = result.Successful ? result.Value : null;

            ModelerGui.Instance.MainForm.ExecuteAsync (() => HandleCheckResult (result));
        }

        /// <summary>
        /// Runs on the main form. It clears the busy state, rebuilds the list (empty after a
        /// failure) and then passes a failure's exception to the global handler.
        /// </summary>
        private void HandleCheckResult (Result<Problems> result)
        {
            UpdateProgressThingy (false);
            UpdateUI ();
            if (result.Failed)
                Program.HandleUnhandledException (result.Exception);
        }

        #region Grid

        private void InitGrid ()
        {
            grdMessages.Init<Problem> (() => shownProblems, config => {
                config.ShowToolbar = false;
                // Edit jumps to the first location; for a problem without locations it does
                // nothing.
                config.AddToolEditButton (i => {
                    if (i.Locations.Count > 0)
                        i.Locations[0].GoTo ();
                }, "Edit");
                config.ContextMenuShowing += grid_ContextMenuShowing;

                // Any severity other than Error gets the warning icon, matching the two-way split
                // in UpdateUI.
                config.AddImageColumn ("", 20, i => i.Severity == ProblemSeverity.Error ? errorIcon : warningIcon)
                      .FixedWidth ();
                config.AddNumberColumn ("", 28, i => {
                    // Numbers are positions in the full unfiltered list, so a problem keeps its
                    // number when filters hide others. Rows exist only while displayedProblems is
                    // non-null, because UpdateUI empties shownProblems otherwise.
                    return displayedProblems.GetAllProblems ().IndexOf (i) + 1;
                })
                      .FixedWidth ();
                config.AddTextColumn ("Message", 70, i => i.Message)
                      .WrapContents ();
                // These columns describe only the first location; a problem with no location shows
                // "-".
                config.AddTextColumn ("Element", 30, i =>
                                i.Locations.Count == 0 ? "-" : i.Locations[0].GetElementText ());
                config.AddTextColumn ("Document", 30, i =>
                                i.Locations.Count == 0 ? "-" : i.Locations[0].GetDocumentText ());
                config.AddTextColumn ("Module", 30, i =>
                                i.Locations.Count == 0 ? "-" : i.Locations[0].GetModuleText ());
            });
        }

        private static readonly Image errorIcon = Resources.error;
        private static readonly Image warningIcon = Resources.warning;

        /// <summary>
        /// One Go to entry per location comes first. A separator and Show details follow only when
        /// details text is non-empty. The problem's own registered tasks come last.
        /// </summary>
        private void grid_ContextMenuShowing (Problem problem, List<ToolStripItem> items)
        {
            foreach (var location in problem.Locations)
                items.Add (new ToolStripMenuItem ("Go to " + location, null, (s, e) => location.GoTo ()));

            if (!string.IsNullOrEmpty (problem.DetailsText)) {
                ContextMenuGenerator.EnsureSeparator (items);
                items.Add (new ToolStripMenuItem ("Show details...", null, (s, e) => Dialogs.Info (problem.DetailsText)));
            }
            problem.GetToolStripItems (items);
        }

        #endregion Grid


        #region Handle ModelerEvents

        protected override void ProjectOpened (Core.IProject project)
        {
            RestartTimer ();
        }

        protected override void ProjectStructureChanged ()
        {
            RestartTimer ();
        }

        protected override void DocumentContentsChanged (IDocument document)
        {
            RestartTimer ();
        }

        /// <summary>
        /// Only the tab filter depends on the active document, so with it off the list needs no
        /// refresh.
        /// </summary>
        protected override void ActivatedDocument (IDocument activeDocument)
        {
            if (btnLimitToCurrentTab.Checked)
                UpdateUI ();
        }

        /// <summary>
        /// Same reset as Shutdown: no check runs for a closed project and its results are dropped.
        /// </summary>
        protected override void ProjectClosed (Core.IProject project)
        {
            StopChecking ();
            latestProblems = null;
            UpdateUI ();
        }

        #endregion Handle ModelerEvents

        /// <summary>
        /// Busy shows the main form's progress bar and status text; idle hides the bar and clears
        /// the text.
        /// </summary>
        private void UpdateProgressThingy (bool busy)
        {
            ModelerGui.Instance.MainForm.SetProgressBarVisible (busy);
            ModelerGui.Instance.MainForm.SetStatusText (busy ? "Checking for errors..." : "");
        }

        /// <summary>
        /// Counts cover every problem whatever the filters, so the toolbar shows totals while the
        /// grid shows only filtered rows. Example: with 3 errors and 2 warnings and Show warnings
        /// off, there are 3 rows and the labels read "3 Errors" and "2 Warnings".
        /// </summary>
        private void UpdateUI ()
        {
            int thisErrorCount = 0;
            int thisWarningCount = 0;
            shownProblems.Clear ();
            // latestProblems is read once, so counts, rows and displayedProblems all come from the
            // same result even if a new one is stored meanwhile.
            var problems = latestProblems;
            displayedProblems = problems;

            if (problems != null)
            {
                foreach (var i in problems.GetAllProblems ()) {
                    // With the tab limit on, a problem passes only if one of its locations is a
                    // DocumentLocation in the active document; problems without such a location
                    // are hidden.
                    bool ofCurrentTab = !btnLimitToCurrentTab.Checked || i.Locations.Any (l => l is DocumentLocation
                        && ((DocumentLocation)l).Document == ModelerGui.Instance.GetActiveDocument ());

                    if (i.Severity == ProblemSeverity.Error) {
                        ++thisErrorCount;

                        if (btnShowErrors.Checked && ofCurrentTab)
                            shownProblems.Add (i);
                    } else {
                        ++thisWarningCount;

                        if (btnShowWarnings.Checked && ofCurrentTab)
                            shownProblems.Add (i);
                    }
                }
            }

            // The tab text carries a count only when a result exists.
            SetCounts (thisErrorCount, thisWarningCount, problems != null);
            
            grdMessages.Rebuild ();
        }

        public IEnumerable<Problem> AllProblems
        {
            get {
                return latestProblems.GetAllProblems ();
            }
        }

        /// <summary>
        /// The tab shows only the error count, e.g. "Errors (3)"; without a result it is plain
        /// "Errors".
        /// </summary>
        private void SetCounts (int errorCount, int warningCount, bool includeCountsInDockTabText)
        {
            btnShowErrors.Text = string.Format ("{0} Errors", errorCount);
            btnShowWarnings.Text = string.Format ("{0} Warnings", warningCount);
            DockControlContainer.SetDockTabText (this, includeCountsInDockTabText ? string.Format ("Errors ({0})", errorCount) : "Errors");
        }


        /// <summary>
        /// CheckOnClick has already flipped Checked when Click fires, so both the refresh and the
        /// saved setting use the new state; the two handlers below work the same way.
        /// </summary>
        private void btnShowErrors_Click (object sender, EventArgs e)
        {
            UpdateUI ();
            ModelerGui.Instance.Settings.ShowErrors = btnShowErrors.Checked;
        }

        private void btnShowWarnings_Click (object sender, EventArgs e)
        {
            UpdateUI ();
            ModelerGui.Instance.Settings.ShowWarnings = btnShowWarnings.Checked;
        }

        private void btnLimitToCurrentTab_Click (object sender, EventArgs e)
        {
            UpdateUI ();
            ModelerGui.Instance.Settings.LimitToCurrentTab = btnLimitToCurrentTab.Checked;
        }

        /// <summary>
        /// Takes the same path as HasErrors but ignores the answer; the refreshed list shows the
        /// result.
        /// </summary>
        private void btnCheckNow_Click (object sender, EventArgs e)
        {
            BlockingCheck ();
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private Utility.ToolStripEx messagesToolbar;
        private System.Windows.Forms.ToolStripButton btnShowErrors;
        private System.Windows.Forms.ToolStripButton btnShowWarnings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnLimitToCurrentTab;
        private Zenranix.Modeler.Utility.Grids.Grid grdMessages;
        private System.Windows.Forms.ToolStripButton btnCheckNow;

        private void InitializeComponent ()
        {
            this.components = new System.ComponentModel.Container ();
            this.messagesToolbar = new Utility.ToolStripEx ();
            this.btnShowErrors = new System.Windows.Forms.ToolStripButton ();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator ();
            this.btnShowWarnings = new System.Windows.Forms.ToolStripButton ();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator ();
            this.btnLimitToCurrentTab = new System.Windows.Forms.ToolStripButton ();
            this.grdMessages = new Zenranix.Modeler.Utility.Grids.Grid ();
            this.btnCheckNow = new System.Windows.Forms.ToolStripButton ();
            // Layout is suspended while properties are set and resumed at the end, so it runs once
            // instead of after every change.
            this.messagesToolbar.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // messagesToolbar
            // 
            this.messagesToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            // In the toolbar, Check now comes before the tab-limit button, whatever order the
            // fields are declared in.
            this.messagesToolbar.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.btnShowErrors,
            this.toolStripSeparator1,
            this.btnShowWarnings,
            this.toolStripSeparator2,
            this.btnCheckNow,
            this.btnLimitToCurrentTab});
            this.messagesToolbar.Location = new System.Drawing.Point (0, 0);
            this.messagesToolbar.Name = "messagesToolbar";
            this.messagesToolbar.Size = new System.Drawing.Size (631, 25);
            this.messagesToolbar.TabIndex = 0;
            this.messagesToolbar.Text = "Check Now";
            // 
            // btnShowErrors
            // 
            this.btnShowErrors.Checked = true;
            this.btnShowErrors.CheckOnClick = true;
            this.btnShowErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnShowErrors.Image = global::Zenranix.Modeler.Properties.Resources.error;
            this.btnShowErrors.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowErrors.Name = "btnShowErrors";
            this.btnShowErrors.Size = new System.Drawing.Size (66, 22);
            this.btnShowErrors.Text = "0 Errors";
            this.btnShowErrors.Click += new System.EventHandler (this.btnShowErrors_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size (6, 25);
            // 
            // btnShowWarnings
            // 
            this.btnShowWarnings.Checked = true;
            this.btnShowWarnings.CheckOnClick = true;
            this.btnShowWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnShowWarnings.Image = global::Zenranix.Modeler.Properties.Resources.warning;
            this.btnShowWarnings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowWarnings.Name = "btnShowWarnings";
            this.btnShowWarnings.Size = new System.Drawing.Size (86, 22);
            this.btnShowWarnings.Text = "0 Warnings";
            this.btnShowWarnings.Click += new System.EventHandler (this.btnShowWarnings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size (6, 25);
            // 
            // btnLimitToCurrentTab
            // 
            this.btnLimitToCurrentTab.CheckOnClick = true;
            this.btnLimitToCurrentTab.Image = global::Zenranix.Modeler.Properties.Resources.page_white;
            this.btnLimitToCurrentTab.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLimitToCurrentTab.Name = "btnLimitToCurrentTab";
            this.btnLimitToCurrentTab.Size = new System.Drawing.Size (129, 22);
            this.btnLimitToCurrentTab.Text = "Limit to current tab";
            this.btnLimitToCurrentTab.Click += new System.EventHandler (this.btnLimitToCurrentTab_Click);
            // 
            // grdMessages
            // 
            this.grdMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMessages.Location = new System.Drawing.Point (0, 25);
            this.grdMessages.Name = "grdMessages";
            this.grdMessages.Size = new System.Drawing.Size (631, 238);
            this.grdMessages.TabIndex = 1;
            // 
            // btnCheckNow
            // 
            this.btnCheckNow.Image = global::Zenranix.Modeler.Properties.Resources.check;
            this.btnCheckNow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCheckNow.Name = "btnCheckNow";
            this.btnCheckNow.Size = new System.Drawing.Size (86, 22);
            this.btnCheckNow.Text = "Check now";
            this.btnCheckNow.Click += new System.EventHandler (this.btnCheckNow_Click);
            // 
            // ErrorListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // The grid is added before the toolbar. The toolbar therefore docks first along the
            // top, and the filling grid takes the area below it.
            this.Controls.Add (this.grdMessages);
            this.Controls.Add (this.messagesToolbar);
            this.Name = "ErrorListControl";
            this.Size = new System.Drawing.Size (631, 263);
            this.messagesToolbar.ResumeLayout (false);
            this.messagesToolbar.PerformLayout ();
            this.ResumeLayout (false);
            this.PerformLayout ();

        }

        #endregion Component Designer generated code

    }
}
