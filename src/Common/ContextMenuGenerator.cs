/*
 * Builds the items of a right-click menu for an object shown in a tabbed editor. The static
 * constructor registers task categories and per-type task factories once with the plugin-wide
 * GlobalTaskRegistry. Generate first adds any items the object supplies through IContextMenu, then
 * asks the registry for the categories that apply to the editor, object and click location. Each
 * non-empty category becomes a separator-delimited group of menu items, and menu tasks expand
 * recursively into submenus.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Generates context menus for use within the Zenranix Modeler.
	/// </summary>
	public static class ContextMenuGenerator
	{
		public const string EDIT_CATEGORY = "Edit";
		private const string IMAGE_CATEGORY = "Image";
		public const string CAPTION_CATEGORY = "Captions";
		public const string PROPERTIES_CATEGORY = "Properties";

		private const string IDENTIFIABLE_CATEGORY = "Identifiable";

		private static readonly Image FIND_ALL_REFERENCES_ICON = Resources.FindAllReferences;
		private static readonly Image CUT_ICON = Resources.Cut;
		private static readonly Image COPY_ICON = Resources.Copy;
		private static readonly Image PASTE_ICON = Resources.Paste;
		private static readonly Image DELETE_ICON = Resources.Delete;
		private static readonly Image PROPERTIES_ICON = Resources.properties_active;
		private static readonly Image SET_IMAGE_ICON = Resources.image;
		private static readonly Image EDIT_CAPTION_ICON = Resources.rename;

		/// <summary>
		/// C# runs this once, before the first use of any static member, after the static icon
		/// fields are set, so every registration exists before Generate first queries the registry.
		/// </summary>
		static ContextMenuGenerator()
		{
			RegisterEditTasks();
			RegisterHasImageTask();
			RegisterPropertiesTask();
			RegisterHasMultilineCaptionTask();
			RegisterIdentifiableTask();
		}

		/// <summary>
		/// Objects that are identifiable and views that wrap one both get "Find usages"; the view
		/// variant resolves its target through GetIdentifiable when clicked, and each click uses a
		/// fresh UsageFinder.
		/// </summary>
		private static void RegisterIdentifiableTask()
		{
			PluginBase<GlobalTaskRegistry>.Instance.RegisterCategory(IDENTIFIABLE_CATEGORY, 70);

			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<IIdentifiable>((identifiable, registry) =>
			{
				registry.RegisterAction("Find usages", () =>
					new UsageFinder().FindUsages(identifiable),
					IDENTIFIABLE_CATEGORY, null, FIND_ALL_REFERENCES_ICON);
			});
			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<IIdentifiableView>((view, registry) =>
			{
				registry.RegisterAction("Find usages", () =>
					new UsageFinder().FindUsages(view.GetIdentifiable()),
					IDENTIFIABLE_CATEGORY, null, FIND_ALL_REFERENCES_ICON);
			});
		}

		private static void RegisterHasImageTask()
		{
			PluginBase<GlobalTaskRegistry>.Instance.RegisterCategory(IMAGE_CATEGORY, 48);
			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<ICanSelectImage>((hasImage, registry) =>
			{
				registry.RegisterAction("Select image...", () => SelectImage(hasImage),
					IMAGE_CATEGORY, null, SET_IMAGE_ICON);
			});
		}

		/// <summary>
		/// When the selector returns no value, ImageId is left alone; otherwise the assignment runs
		/// through UndoManager.Do under the label "select image".
		/// </summary>
		private static void SelectImage(ICanSelectImage hasImage)
		{
			Option<ImageIdentifier> result = CommonSelectors.SelectImage(hasImage.Context, hasImage.ImageId);
			if (result.HasValue)
			{
				UndoManager.Do(hasImage, "select image", () => {
					hasImage.ImageId = result.Value;
				});
			}
		}

		private static void RegisterHasMultilineCaptionTask()
		{
			PluginBase<GlobalTaskRegistry>.Instance.RegisterCategory(CAPTION_CATEGORY, 49);
			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<IHasMultilineCaption>((hasCaption, registry) =>
			{
				// The form is disposed by the using block, and the caption changes only when the
				// dialog returns OK.
				registry.RegisterAction("Edit caption", () =>
				{
					using (StringEditorForm form = new StringEditorForm("Caption", hasCaption.Caption))
					{
						if (form.ShowDialog() == DialogResult.OK)
						{
							hasCaption.Caption = form.Value;
						}
					}
				}, CAPTION_CATEGORY, null, EDIT_CAPTION_ICON, Keys.Shift | Keys.F2);
			});
		}

		/// <summary>
		/// Items from the object's own IContextMenu come before task items; the list may be empty
		/// if neither source contributes.
		/// </summary>
		public static List<ToolStripItem> Generate(object obj, TabbedEditorControl editor, Point location)
		{
			List<ToolStripItem> result = new List<ToolStripItem>();
			HandleHasContextMenu(obj, editor, location, result);
			HandleTasks(obj, editor, location, result);
			return result;
		}

		private static void HandleHasContextMenu(object obj, TabbedEditorControl editor, Point location, List<ToolStripItem> result)
		{
			IContextMenu menu = obj as IContextMenu;
			if (menu != null)
			{
				result.AddRange(menu.GetExtraContextMenuItems(editor, location));
			}
		}

		private static void HandleTasks(object obj, TabbedEditorControl editor, Point location, List<ToolStripItem> result)
		{
			IEnumerable<TaskCategory> categories = PluginBase<GlobalTaskRegistry>.Instance.GetCategories(editor, obj, location);
			GetToolStripItems(categories, result);
		}

		/// <summary>
		/// Categories with no tasks are filtered out first so they never add a lone separator.
		/// Recurses through menu tasks, so nested registries produce nested drop-downs.
		/// </summary>
		public static void GetToolStripItems(IEnumerable<TaskCategory> categories, List<ToolStripItem> result)
		{
			foreach (TaskCategory category in categories.Where(c => c.Tasks.Any()))
			{
				EnsureSeparator(result);

				foreach (Task task in category.Tasks)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(task.Caption, task.Image, null, task.ShortcutKeys);

					// The three type checks are independent, so a task's kind decides the item's
					// enabled state, click handler and submenu.
					DisabledTask disabledTask = task as DisabledTask;
					if(disabledTask != null)
					{
						item.Enabled = false;
						item.ToolTipText = disabledTask.Message;
					}

					ActionTask actionTask = task as ActionTask;
					if (actionTask != null)
					{
						// actionTask is declared inside the loop, so each handler captures its own
						// task rather than the last one.
						item.Click += (sender, e) => actionTask.PerformAction();
						item.Checked = actionTask.CheckMark;
					}

					MenuTask menuTask = task as MenuTask;
					if(menuTask != null)
					{
						List<ToolStripItem> innerItems = new List<ToolStripItem>();
						GetToolStripItems(menuTask.Registry.OrderedCategories, innerItems);
						item.DropDownItems.AddRange(innerItems.ToArray());

						// A submenu whose registry yields no items is shown greyed out instead of
						// opening empty.
						if(!innerItems.Any())
						{
							item.Enabled = false;
						}
					}

					result.Add(item);
				}
			}
		}

		/// <summary>
		/// Adds a separator only after existing items that do not already end with one: [] stays
		/// [], [A] becomes [A, separator], [A, separator] is unchanged.
		/// </summary>
		public static void EnsureSeparator(IList<ToolStripItem> menuItems)
		{
			if (menuItems.Count > 0 && !(menuItems[menuItems.Count - 1] is ToolStripSeparator))
			{
				menuItems.Add(new ToolStripSeparator());
			}
		}

		/// <summary>
		/// With objTypeName "Entity" and an identifier whose text is "Order", the caption is "Go to
		/// Entity (Order)". A null obj yields a disabled item, so the click handler is not reached
		/// through the menu.
		/// </summary>
		public static ToolStripMenuItem GetGoToItem(string objTypeName, Identifier identifier, IDocumentObject obj, Image image)
		{
			string text = "Go to " + objTypeName;
			if (identifier != null)
				text += " (" + identifier + ")";
			return new ToolStripMenuItem(text, image, (param0, param1) => DocumentUtil.Edit(obj.GetDocument(), obj, false)){Enabled = (obj != null)};
		}

		private static void RegisterEditTasks()
		{
			PluginBase<GlobalTaskRegistry>.Instance.RegisterCategory(EDIT_CATEGORY, 90);

			// Registered for every object type. Each action's fourth argument is
			// Result.Conditional over the editor's CanCut/CanCopy/CanPaste/CanDelete check with an
			// empty message, while the other registrations in this class pass null there.
			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<object>((editor, o, registry) =>
			{
				registry.RegisterAction("Cut", () => ModelerGui.Instance.MenuEditCut(),
					EDIT_CATEGORY, Result.Conditional(ModelerGui.CanCut(editor), ""), CUT_ICON, Keys.Control | Keys.X);
				registry.RegisterAction("Copy", () => ModelerGui.Instance.MenuEditCopy(),
					EDIT_CATEGORY, Result.Conditional(ModelerGui.CanCopy(editor), ""), COPY_ICON, Keys.Control | Keys.C);
				registry.RegisterAction("Paste", () => ModelerGui.Instance.MenuEditPaste(),
					EDIT_CATEGORY, Result.Conditional(ModelerGui.CanPaste(editor), ""), PASTE_ICON, Keys.Control | Keys.V);
				registry.RegisterAction("Delete", () => ModelerGui.Instance.MenuEditDelete(),
					EDIT_CATEGORY, Result.Conditional(ModelerGui.CanDelete(editor), ""), DELETE_ICON, Keys.Delete);
			});
		}

		private static void RegisterPropertiesTask()
		{
			PluginBase<GlobalTaskRegistry>.Instance.RegisterCategory(PROPERTIES_CATEGORY, 100);

			// The Properties entry appears only when the editor reports it can edit this object's
			// properties. Its caption is the category name itself.
			PluginBase<GlobalTaskRegistry>.Instance.RegisterType<object>((editor, o, registry) =>
			{
				if (editor.CanEditProperties(o))
				{
					registry.RegisterAction(PROPERTIES_CATEGORY, () => editor.EditProperties(o),
						PROPERTIES_CATEGORY, null, PROPERTIES_ICON);
				}
			});
		}
	}
}
