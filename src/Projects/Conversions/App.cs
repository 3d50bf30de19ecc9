/*
 * Shows a Getting Started dialog whose clickable image opens the App Store, and models sprints
 * with nested stories for display. GettingStartedForm supplies its content through CollectControls
 * to the FormsForm created in ShowDialog: an image control, then a checkbox bound to the
 * ShowGettingStartedTab setting. SprintrItem holds the ID, title and child story list shared by
 * Sprint and Story, with equality based on ID. Story derives icons and captions from its status
 * and from whether its parent is a Sprint. RecursivelyUpdateStatus pushes Done down to descendants
 * and reopens ancestors when a story goes back to Open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Main {
    public class GettingStartedForm : FormObject {
        /// <summary>
        /// Returns true only when the dialog result is OK; the image's click handler calling
        /// RaiseOKPressed is the shown way to reach it. The using block disposes the form
        /// afterwards.
        /// </summary>
        public bool ShowDialog() {
            FormsForm form = new FormsForm("Getting Started", this, new PropertiesFormConfig {NoMargin = true, AllowMaximize = false, AllowHorizontalResize = false});
            // The 631 logical pixels are scaled for DPI, against the 615-wide image control, and
            // the config disables horizontal resizing.
            form.Width = GraphicsUtil.FixForDpi(631);
            using (form) {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        public override void CollectControls(FormSpec form) {
            form.AddUserControl<Control>(CreateControl, null, null, null);
            form.AddTable(3);
            // The Get and Set lambdas read and write
            // ModelerGui.Instance.Settings.ShowGettingStartedTab directly, so toggling the box
            // changes that stored setting.
            form.AddCheckBox("Show this dialog every time I start the Zenranix Business Modeler")
                .Get(() => ModelerGui.Instance.Settings.ShowGettingStartedTab)
                .Set(v => ModelerGui.Instance.Settings.ShowGettingStartedTab = v)
                .Indent(6);
            form.AddTable(3);
        }

        private Control CreateControl() {
            UserControl result = new UserControl();
            result.BackgroundImage = Resources.first_time;
            result.BackgroundImageLayout = ImageLayout.Stretch;
            // Clicking anywhere on the image opens the App Store in the main form and then
            // closes the dialog as OK.
            result.Click += (s, e) => {
                ModelerGui.Instance.MainForm.ShowAppStore();
                RaiseOKPressed();
            };
            result.Cursor = Cursors.Hand;
            // The 615 by 300 size is scaled for DPI, and the background image is stretched to fill
            // it.
            result.Size = GraphicsUtil.FixForDpi(new Size(615, 300));
            return result;
        }

        /// <summary>
        /// Returns no buttons, so the image click is the way to confirm the dialog.
        /// </summary>
        public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config) {
            return Enumerable.Empty<ButtonSpec>();
        }
    }
}
namespace Zenranix.Modeler.Sprintr {
    /// <summary>
    /// Base for sprints and stories, holding the ID, the title and an ordered list of child stories
    /// that AddStory fills.
    /// </summary>
    public abstract class SprintrItem {
        private readonly List<Story> stories;

        public long ID { get; private set; }
        public string Title { get; private set; }

        protected SprintrItem(long id, string title) {
            ID = id;
            Title = title;
            stories = new List<Story>();
        }

        /// <summary>
        /// Exposes the children read-only, so callers can add them only through AddStory.
        /// </summary>
        public ReadOnlyList<Story> Stories {
            get { return stories.ReadOnly(); }
        }

        public void AddStory(Story story) {
            stories.Add(story);
        }

        /// <summary>
        /// Compares IDs only, so here a Sprint and a Story with the same ID are equal; the object
        /// overload adds the exact-type check first.
        /// </summary>
        public bool Equals(SprintrItem other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.ID == ID;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SprintrItem) obj);
        }

        /// <summary>
        /// The hash uses the ID alone, matching Equals.
        /// </summary>
        public override int GetHashCode() {
            return ID.GetHashCode();
        }
    }

    public class Sprint : SprintrItem {
        /// <summary>
        /// Uses ID 0, an empty title and DateTime.MinValue; any Sprint with ID 0 is equal to it.
        /// </summary>
        public static Sprint NO_SPRINT = new Sprint(0, "", DateTime.MinValue);

        public DateTime DueDate { get; private set; }

        public Sprint(long id, string title, DateTime dueDate) : base(id, title) {
            DueDate = dueDate;
        }

        /// <summary>
        /// Flattens the tree depth-first in pre-order, with each top-level story followed by all
        /// its descendants. For example, A with children A1 and A2, then B, gives A, A1, A2, B.
        /// </summary>
        public List<Story> GetAllStories() {
            List<Story> result = new List<Story>();
            foreach (var story in Stories) {
                CollectStories(result, story);
            }
            return result;
        }

        private static void CollectStories(List<Story> result, Story story) {
            result.Add(story);
            foreach (var child in story.Stories) {
                CollectStories(result, child);
            }
        }
    }

    public class Story : SprintrItem {
        private static readonly Image sprintrToDoIcon = Resources.sprintrToDo;
        private static readonly Image sprintrRunningIcon = Resources.sprintrRunning;
        private static readonly Image sprintrDoneIcon = Resources.sprintrDone;
        private static readonly Image sprintrTaskToDoIcon = Resources.sprintrTaskTodo;
        private static readonly Image sprintrTaskDoneIcon = Resources.sprintrTaskDone;
        private static readonly Image sprintrFeatureIcon = Resources.sprintrFeature;
        private static readonly Image sprintrTaskIcon = Resources.sprintrTask;
        private static readonly Image sprintrBugIcon = Resources.sprintrBug;
        /// <summary>
        /// Either the owning Sprint or the parent Story; it decides IsToplevel and is followed
        /// upward when a story is reopened.
        /// </summary>
        private readonly SprintrItem parent;
        private readonly StoryType type;

        public string Description { get; private set; }

        public int Points { get; private set; }
        public StoryStatus Status { get; private set; }
        public string FeedbackFormName { get; private set; }
        public string FeedbackFormGuid { get; private set; }

        public Story(SprintrItem parent, long id, string title, StoryType type, string description, int points, StoryStatus status, string feedbackFormName, string feedbackFormGuid) : base(id, title) {
            this.parent = parent;
            this.type = type;
            Description = description;
            Points = points;
            Status = status;
            FeedbackFormName = feedbackFormName;
            FeedbackFormGuid = feedbackFormGuid;
        }

        [UsedImplicitly]
        public bool NodeChecked { get; set; }

        private bool IsToplevel {
            get { return parent is Sprint; }
        }

        [UsedImplicitly]
        public Image NodeStoryIcon {
            // Top-level stories get a bug or feature icon by type, and nested stories get the task
            // icon whatever their type.
            get { return IsToplevel ? (type == StoryType.Bug ? sprintrBugIcon : sprintrFeatureIcon) : sprintrTaskIcon; }
        }

        [UsedImplicitly]
        public string NodeStoryCaption {
            get { return Title; }
        }

        [UsedImplicitly]
        public Image NodeStatusIcon {
            // Running shares one icon across levels; Open and any other status split by level, so
            // a status other than Open or Running is shown as done.
            get {
                switch (Status) {
                    case StoryStatus.Open:
                        return IsToplevel ? sprintrToDoIcon : sprintrTaskToDoIcon;
                    case StoryStatus.Running:
                        return sprintrRunningIcon;
                    default:
                        return IsToplevel ? sprintrDoneIcon : sprintrTaskDoneIcon;
                }
            }
        }

        [UsedImplicitly]
        public string NodeStatusText {
            get { return Status.GetCaption(); }
        }

        /// <summary>
        /// Only computes the next status and does not set it. Top-level stories cycle Open,
        /// Running, Done, Open; nested ones skip Running and go Open, Done, Open.
        /// </summary>
        public StoryStatus NextStatus() {
            switch (Status) {
                case StoryStatus.Open:
                    return IsToplevel ? StoryStatus.Running : StoryStatus.Done;
                case StoryStatus.Running:
                    return StoryStatus.Done;
                case StoryStatus.Done:
                    return StoryStatus.Open;
                default:
                    throw new ArgumentOutOfRangeException("Status");
            }
        }

        /// <summary>
        /// Done cascades to every descendant. Open walks up through the ancestor Stories until it
        /// reaches the Sprint, and Running changes only this story.
        /// </summary>
        internal void RecursivelyUpdateStatus(StoryStatus newStatus) {
            Status = newStatus;
            if (newStatus == StoryStatus.Done) {
                foreach (var child in Stories) {
                    child.RecursivelyUpdateStatus(StoryStatus.Done);
                }
            } else if (newStatus == StoryStatus.Open) {
                SprintrItem p = parent;
                while (p is Story) {
                    var story = (Story) p;
                    // Nested ancestors are forced Open. A top-level ancestor that was Done drops
                    // to Running, and one that is Open or Running is left as it is. For example,
                    // reopening task T under a Done feature F sets F to Running.
                    if (!story.IsToplevel) {
                        story.Status = StoryStatus.Open;
                    } else if (story.Status == StoryStatus.Done) {
                        story.Status = StoryStatus.Running;
                    }
                    p = story.parent;
                }
            }
        }
    }
}
