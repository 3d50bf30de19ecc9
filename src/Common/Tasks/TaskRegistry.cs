/*
 * Collects menu tasks into named categories and returns them ordered for display. Categories carry
 * a weight for ordering, tasks keep registration order inside a category, and a task may name a
 * category never registered. The RegisterAction overloads turn an action and an enabled result
 * into a runnable or a disabled task, and RegisterMenu returns the registry nested in a new menu
 * task so sub-items can be added. OrderedCategories is rebuilt from both collections on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.Common.Tasks
{
    public class TaskRegistry
    {
        /// <summary>
        /// Only the first weight given for a name is kept.
        /// </summary>
        private readonly IDictionary<string, float> categories = new Dictionary<string, float>();
        private readonly MultiDictionary<string, Task> tasks = new MultiDictionary<string, Task>(false);

        public TaskRegistry()
        {
            // The empty name is RegisterAction's default category.
            RegisterCategory("", 50);
        }

        /// <summary>
        /// Returns the name so the call can be used inline as a category argument.
        /// </summary>
        public string RegisterCategory(string name, float weight)
        {
            if (!this.categories.ContainsKey(name))
            {
                this.categories.Add(name, weight);
            }
            return name;
        }

        public bool HasCategory(string name)
        {
            return categories.ContainsKey(name);
        }

        /// <summary>
        /// A failed result registers a disabled task showing its error message.
        /// </summary>
        public void RegisterAction(string name, Result<Action> actionResult, string categoryName = "", Image image = null, Keys shortcutKeys = Keys.None, bool checkMark = false)
        {
            if (actionResult.Successful)
            {
                RegisterTask(categoryName, new ActionTask(name, image, shortcutKeys, actionResult.Value, checkMark));
            }
            else
            {
                RegisterTask(categoryName, new DisabledTask(name, image, shortcutKeys, actionResult.ErrorMessage));
            }
        }

        public void RegisterAction(string name, Action action, string categoryName = "", Result isEnabled = null, Image image = null,
            Keys shortcutKeys = Keys.None, bool checkMark = false)
        {
            // A null isEnabled counts as enabled.
            RegisterAction(name, (isEnabled ?? Result.Success()).WithValue(action), categoryName, image, shortcutKeys, checkMark);
        }

        /// <summary>
        /// Resolves the identifier now, so a failed resolution or a null identifier registers a
        /// disabled task with that reason.
        /// </summary>
        public void RegisterShowAction<T>(IHasContext context, Identifier<T> identifier, string categoryName) where T : class, INamedDocumentObject
        {
            string name = "Show " + Description.Type(typeof(T), true);
            if (identifier != null)
            {
                name += string.Format(" ({0})", identifier);
            }

            Result<INamedObject> result = 
                identifier == null ? 
                    Result.Failure<INamedObject>("Nothing has been selected") : 
                    identifier.ResolveUntypedUncached(context);

            Action action = () => 
                {
                    IDocumentObject resolved = (IDocumentObject)result.Value;
                    DocumentUtil.Edit(resolved.GetDocument(), resolved, false);
                };

            RegisterAction(name, action, categoryName, result.WithoutValue(), ImageRegistry.Get(typeof(T)), Keys.None, false);
        }

        /// <summary>
        /// Registers the menu.
        /// </summary>
        /// <param name="categoryName">Name of the category to put this menu in.</param>
        /// <param name="name">Name of the menu.</param>
        /// <param name="image">The image.</param>
        public TaskRegistry RegisterMenu(string categoryName, string name, Image image = null)
        {
            MenuTask task = new MenuTask(name, image);
            RegisterTask(categoryName, task);
            return task.Registry;
        }

        public void RegisterTask(string category, Task task)
        {
            // The weight is the category's task count before adding, so tasks order as registered:
            // 0, 1, 2.
            task.Weight = this.tasks[category].Count;

            this.tasks.Add(category, task);
        }

        /// <summary>
        /// Registered categories come first, sorted by weight, even without tasks; categories named
        /// only by tasks are appended with weight 100 and not re-sorted. Example: Edit at 10 and
        /// the default at 50 give Edit, default, then any unregistered one.
        /// </summary>
        public IEnumerable<TaskCategory> OrderedCategories
        {
            get {
                List<TaskCategory> result = categories
                    .Select(kv => new TaskCategory(kv.Key, kv.Value))
                    .OrderBy(c=>c.Weight)
                    .ToList();

                foreach (TaskCategory category in result)
                {
                    foreach (Task task in this.tasks[category.Name].OrderBy(t => t.Weight))
                    {
                        category.AddTask(task);
                    }
                }

                foreach (string category in tasks.Keys.Except(categories.Keys))
                {
                    TaskCategory taskCategory = new TaskCategory(category, 100);
                    result.Add(taskCategory);

                    foreach (Task task in tasks[category].OrderBy(t => t.Weight))
                    {
                        taskCategory.AddTask(task);
                    }
                }

                return result;
            }
        }
    }
}
