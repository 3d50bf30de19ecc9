namespace Zenranix.Modeler.Common.Tasks
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A base class for all possible tasks.
    /// </summary>
    public abstract class Task
    {
        private readonly string caption;
        private readonly Image image;
        private readonly Keys shortcutKeys;

        /// <summary>
        /// Weight can be changed after construction, unlike the other task fields.
        /// </summary>
        public float Weight { get; set; }

        /// <summary>
        /// The internal constructor limits subclasses to this assembly: action, disabled and menu
        /// tasks.
        /// </summary>
        internal Task(string caption, Image image, Keys shortcutKeys)
        {
            this.caption = caption;
            this.image = image;
            this.shortcutKeys = shortcutKeys;
        }

        public Image Image
        {
            get { return this.image; }
        }

        public string Caption
        {
            get { return this.caption; }
        }

        public Keys ShortcutKeys
        {
            get { return this.shortcutKeys; }
        }
    }

    /// <summary>
    /// A task that has an action behind it
    /// </summary>
    internal class ActionTask : Task
    {
        private readonly Action action;
        private readonly bool checkMark;

        public ActionTask(string caption, Image image, Keys shortcutKeys, Action action, bool checkMark):base(caption,image,shortcutKeys)
        {
            this.action = action;
            this.checkMark = checkMark;
        }

        public bool CheckMark
        {
            get { return checkMark; }
        }

        public void PerformAction()
        {
            // A null action is not checked and fails only when the task is performed.
            action.Invoke();
        }
    }

    /// <summary>
    /// A task that cannot be performed and carries a message explaining why.
    /// </summary>
    internal class DisabledTask : Task
    {
        private readonly string message;

        public DisabledTask(string caption, Image image, Keys shortcutKeys, string message)
            : base(caption, image, shortcutKeys)
        {
            this.message = message;
        }

        /// <summary>
        /// Gets the message that is displayed when the task cannot be performed.
        /// </summary>
        public string Message
        {
            get { return this.message; }
        }
    }

    /// <summary>
    /// A task that contains a folder for sub-tasks.
    /// </summary>
    internal class MenuTask : Task
    {
        private readonly TaskRegistry registry;

        /// <summary>
        /// Menu tasks have no shortcut; their sub-tasks live in their own registry, created with
        /// the task.
        /// </summary>
        public MenuTask(string caption, Image image)
            : base(caption, image, Keys.None)
        {
            this.registry = new TaskRegistry();
        }

        /// <summary>
        /// Gets the registry of the menu task containing all subtasks
        /// </summary>
        public TaskRegistry Registry
        {
            get { return this.registry; }
        }
    }
}
