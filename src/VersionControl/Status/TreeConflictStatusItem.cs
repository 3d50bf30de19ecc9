/*
 * Builds short text summaries of model objects and represents a tree-conflicted storage unit in
 * the version control status view. SummaryUtil joins an object's type name, its translated text in
 * the current or default language, and the last dotted segment of another property.
 * TreeConflictStatusItem adds a mark-as-resolved task, reports a fixed status, words the conflict
 * by unit kind, and in GoTo prepares the document status control for two conflict kinds before the
 * base navigation runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.VersionControl.Status
{
    public static class SummaryUtil
    {
        /// <summary>
        /// Gets the summary.
        /// </summary>
        public static string GetSummary(Zenranix.Modeler.Storage.Mpr.MprObject obj, string textPropertyName, string otherPropertyName)
        {
            var summary = obj.GetTypeName(true);

            // Either property name may be null; that part is then left out, so the result can be
            // just the type name.
            if (textPropertyName != null)
                summary += GetCurrentText(obj, textPropertyName);

            if (otherPropertyName != null)
                summary += GetPropertyValue(obj, otherPropertyName);

            return summary;
        }

        static string GetPropertyValue(Zenranix.Modeler.Storage.Mpr.MprObject obj, string propertyName)
        {
            var value = (string)obj.GetValue(propertyName);
            // Only the text after the last dot is kept: "A.B.Page" gives " [Page]", while a value
            // with no dot gives -1 + 1 = 0 and is kept whole.
            if (!string.IsNullOrEmpty(value))
                return " [" + value.Substring(value.LastIndexOf('.') + 1) + "]";
            return "";
        }

        /// <summary>
        /// Gets the current text.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="textPropertyName">Name of the text property.</param>
        static string GetCurrentText(Zenranix.Modeler.Storage.Mpr.MprObject obj, string textPropertyName)
        {
            var currentLanguageCode = ModelerGui.Instance.CurrentLanguageCode;
            var defaultLanguageCode = ModelerGui.Instance.Project.Settings.DefaultLanguageCode;

            var textObj = obj.GetObject(textPropertyName);
            if (textObj == null)
                return "";

            // The current language is tried first and the project's default language second; if
            // neither has a translation, no text is added.
            var translation = textObj.GetObjects("Items").Find(t => (string)t.GetValue("LanguageCode") == currentLanguageCode);
            if (translation == null)
                translation = textObj.GetObjects("Items").Find(t => (string)t.GetValue("LanguageCode") == defaultLanguageCode);

            if (translation == null)
                return "";
            return " '" + (string)translation.GetValue("Text") + "'";
        }
    }

    public class TreeConflictStatusItem : ConflictStatusItem
    {
        /// <summary>
        /// Static, so one bitmap is shared by every item's menu entry.
        /// </summary>
        static readonly Bitmap markResolvedIcon = Resources.page_white_tick;

        public TreeConflictStatusItem(IStorageUnit unit)
            : base(unit)
        { }

        public override IEnumerable<ToolStripItem> GetTasks()
        {
            // The base class's tasks come first and the resolve task is appended last.
            foreach (var item in base.GetTasks())
                yield return item;
            yield return new ToolStripMenuItem("Mark as resolved",
                markResolvedIcon,
                (s, e) => MarkAsResolved());
        }

        public override ProjectStatusKind Status
        {
            get { return ProjectStatusKind.TreeConflicted; }
        }

        public override string Details
        {
            get
            {
                // Module is tested before Folder, and any other unit kind is called a document.
                string type = Unit is Projects.Module ? "module" : (Unit is Projects.Folder ? "folder" : "document");
                switch (Unit.TreeConflict)
                {
                    case TreeConflictType.LocallyChangedInRepositoryDeleted:
                        return "You changed this " + type + " that was deleted in the repository.";

                    case TreeConflictType.LocallyDeletedInRepositoryChanged:
                        return "You deleted this " + type + " that was changed in the repository.";

                    case TreeConflictType.LocallyMovedInRepositoryMoved:
                        return "You moved this " + type + " that was moved to another location in the repository.";

                    case TreeConflictType.LocallyDeletedInRepositoryChangedInside:
                        return "You deleted this " + type + " in which items were changed in the repository.";

                    case TreeConflictType.LocallyChangedInsideInRepositoryDeleted:
                        return "You changed items in this " + type + " that was deleted in the repository.";

                    // Any conflict kind without a case here throws whenever Details is read.
                    default:
                        throw new InvalidOperationException("Unknown tree conflict type: " + Unit.TreeConflict);
                }
            }
        }

        public override void GoTo()
        {
            // Only these two kinds initialize the document status control; the other conflict
            // kinds go straight to the base navigation.
            if (this.Unit.TreeConflict == TreeConflictType.LocallyChangedInRepositoryDeleted || this.Unit.TreeConflict == TreeConflictType.LocallyDeletedInRepositoryChanged)
                ModelerGui.Instance.MainForm.RevStatusControl.DocumentStatusControl.Init(this);
            base.GoTo();
        }
    }
}
