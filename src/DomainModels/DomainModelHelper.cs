/*
 * Builds diagram views for a domain model's entities. Each view is colored by whether the entity
 * is persistable, marked when the entity has events, and lists its attributes in one group.
 * CalculateHeight measures an entity by building such a view and passing it to ObjectPainter, and
 * DottedPen hands out one shared dotted black pen.
 */
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	public static class DomainModelHelper
	{
		private static readonly Image eventIcon = Resources.event_small;
		private static readonly Image microflowIcon = Resources.microflow_small;
		private static readonly Image validationRuleIcon = Resources.check_small;

		public static ObjectViewCollection CreateEntityViews(this DomainModel domainModel, Selection selection = null)
		{
			// Presized to the entity count; these views never include inherited attributes.
			var objectViews = new ObjectViewCollection(domainModel.Entities.Count);
			foreach (var entity in domainModel.Entities)
				objectViews.Add(entity.CreateView(selection, false));
			return objectViews;
		}

		public static ObjectView CreateView(this IEntity entity, Selection selection = null, bool includeInheritedAttrs = false)
		{
			var view = new ObjectView(entity, entity.Name, 150);
			// Non-persistable entities get a bottom color halfway between orange and white (lerp
			// factor 0.5).
			if (entity.Persistable)
			{
				view.BackgroundColorTop = StyleSheet.metaObjectBackgroundColorTop;
				view.BackgroundColorBottom = StyleSheet.metaObjectBackgroundColorBottom;
			}
			else
			{
				view.BackgroundColorTop = StyleSheet.metaObjectBackgroundColorTop;
				view.BackgroundColorBottom = ColorUtil.Lerp(Color.Orange, Color.White, 0.5f);
			}
			view.IsSelected = selection != null && selection.Contains(entity);
			view.Location = entity.Location;
			if (entity.Events.Count > 0)
				view.LeftImage = eventIcon;

			var group = new ObjectItemGroup("Attributes");
			foreach (Attr attribute in entity.GetAttributes(includeInheritedAttrs))
			{
				var item = new ObjectItem(attribute, attribute.Name + " (" + attribute.Type + ")");
				// An attribute missing from the entity's own Attributes list, such as an inherited
				// one when includeInheritedAttrs is true, is drawn in gray.
				if (entity.Attributes.All(a => a != attribute))
					item.Color = Color.FromArgb(96, 96, 96);
				item.IsSelected = selection != null && selection.Contains(attribute);
				if (attribute.MicroflowId != null)
					item.RightImage = microflowIcon;
				// Assigned after the microflow icon, so the validation icon wins when both apply.
				if (attribute.HasValidationRule())
					item.RightImage = validationRuleIcon;
				group.Items.Add(item);
			}
			view.Groups.Add(group);
			return view;
		}

		private static Pen dottedPen;

		public static Pen DottedPen
		{
			get
			{
				// Created on first access and then reused by every caller.
				if (dottedPen == null)
				{
					dottedPen = new Pen(Color.Black);
					dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				}
				return dottedPen;
			}
		}

		public static int CalculateHeight(this IEntity entity, Selection selection = null)
		{
			// Builds a full view just to measure it, with inherited attributes left out.
			ObjectView view = entity.CreateView(selection);
			return ObjectPainter.CalculateHeight(view);
		}
	}
}
