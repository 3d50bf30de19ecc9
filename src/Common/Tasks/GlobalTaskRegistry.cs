/*
 * Plugin holding task categories and per-type task registrations shared across the editor. Each
 * GetCategories call builds a fresh TaskRegistry. It copies the shared categories with their
 * weights, then lets every registration whose type the object is assignable to add tasks. Finally,
 * an object implementing IHasTasks adds its own tasks, and the ordered categories are returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common.Tasks
{
	[Export(typeof(IPlugin))]
	public class GlobalTaskRegistry : PluginBase<GlobalTaskRegistry>
	{
		private readonly TaskRegistry registry = new TaskRegistry();
		private readonly IDictionary<Type, Action<TabbedEditorControl, object, TaskRegistry>> typeRegistrations = new Dictionary<Type, Action<TabbedEditorControl, object, TaskRegistry>>();
		
		public void RegisterType<T>(Action<T, TaskRegistry> action)
		{
			RegisterType<T>((tabbedEditor, t, taskRegistry) => action(t, taskRegistry));
		}

		public void RegisterType<T>(Action<TabbedEditorControl, T, TaskRegistry> action)
		{
			Type type = typeof(T);
			// Registrations for the same type are chained: the new delegate runs the previous one
			// first, so actions run in registration order.
			Action<TabbedEditorControl, object, TaskRegistry> oldAction = typeRegistrations.GetOrDefault(type, (te, o, registry) => { });
			
			typeRegistrations[type] = (te, obj, taskRegistry) =>
				{
					oldAction(te, obj, taskRegistry);
					action(te, (T) obj, taskRegistry);
				};
		}

		public void RegisterCategory(string name, float weight)
		{
			// A repeated category name keeps the weight from its first registration.
			if(!registry.HasCategory(name))
				registry.RegisterCategory(name, weight);
		}

		public IEnumerable<TaskCategory> GetCategories(TabbedEditorControl tabbedEditor, object obj, Point location)
		{
			var currentRegistry = new TaskRegistry();
			foreach (var category in registry.OrderedCategories)
			{
				currentRegistry.RegisterCategory(category.Name, category.Weight);
			}

			RegisterGlobalTasks(tabbedEditor, obj, currentRegistry);

			var hasTasks = obj as IHasTasks;
			if (hasTasks != null)
				hasTasks.RegisterTasks(currentRegistry, tabbedEditor, location);

			

			return currentRegistry.OrderedCategories;
		}

		private void RegisterGlobalTasks(TabbedEditorControl tabbedEditor, object obj, TaskRegistry taskRegistry)
		{
			Type objType = obj.GetType();
			// Keys for base classes and interfaces match too, so one object can pick up several
			// registrations. ToList snapshots the keys before any action runs. obj must not be
			// null, because its type is read above.
			foreach (Type type in typeRegistrations.Keys.Where(type => type.IsAssignableFrom(objType)).ToList())
			{
				typeRegistrations[type](tabbedEditor, obj, taskRegistry);
			}
		}
	}
}
