/*
 * Helpers shared by microflow actions: finding a variable in scope by name and its entity, drawing
 * status icons on an action's shape, and finding the entity event handlers that apply to an
 * action. The event handlers found by ComputeApplicableEventHandlers are what callers pass to
 * DrawImages and AddGoToEventMenu, which choose the events icon and fill the menu from them.
 */
namespace Zenranix.Modeler.MicroFlows
{
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.DomainModels;
	using Zenranix.Modeler.Utility;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	internal static class MicroflowActionUtil
	{
		private static readonly Image imgCommit = global::Zenranix.Modeler.Properties.Resources.MicroflowActionHasCommit;
		private static readonly Image imgRefresh = global::Zenranix.Modeler.Properties.Resources.MicroflowActionHasRefresh;
		private static readonly Image activeEvents = global::Zenranix.Modeler.Properties.Resources.MicroflowActionHasActiveEvents;
		private static readonly Image withoutEvents = global::Zenranix.Modeler.Properties.Resources.MicroflowActionWithoutEvents;
		private static readonly Image eventHandlerIcon = global::Zenranix.Modeler.Properties.Resources.events2;

		public static Variable FindVariable( this global::Zenranix.Modeler.MicroFlows.Actions.MicroflowAction action, string variableName )
		{
			// Returns the first variable in scope with the given name, or null when none matches.
			return action.ScopeVariables.FirstOrDefault( v => v.Name == variableName );
		}

		public static IEntity FindEntityOfVariableType( this global::Zenranix.Modeler.MicroFlows.Actions.MicroflowAction action, string variableName )
		{
			var variable = action.FindVariable( variableName );
			// Gives null when the variable is not found; otherwise it gives the entity of the
			// variable's data type.
			return variable.Apply( v => v.DataType.Entity, null );
		}

		public static void DrawImages( System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, bool commit, bool noEvents, IEnumerable<EntityEvent> applicableEventHandlers, bool refreshInClient )
		{
			var images = GetImages( commit, noEvents, applicableEventHandlers, refreshInClient );
			// Icons are laid out from right to left, starting 8 pixels in from the right edge and
			// 1 pixel below the top. For example, with rect.Right at 200 and two 16-pixel icons,
			// the first is drawn at x 176 and the second at x 160.
			int right = rect.Right-8;
			foreach ( Image image in images ) {
				graphics.DrawImage( image, new System.Drawing.Point( right -= image.Width, rect.Top + 1 ) );
			}
		}

		private static IEnumerable<Image> GetImages( bool commit, bool noEvents, IEnumerable<EntityEvent> applicableEventHandlers, bool refreshInClient )
		{
			// The order sets the placement from right to left: the events icon is rightmost, then
			// refresh, then commit. The no-events icon takes precedence over the active-events
			// icon, so at most one of them is shown.
			if ( noEvents ) {
				yield return withoutEvents;
			} else if ( applicableEventHandlers.Any() ) {
				yield return activeEvents;
			}
			if ( refreshInClient ) {
				yield return imgRefresh;
			}
			if ( commit ) {
				yield return imgCommit;
			}
		}

		internal static IEnumerable<EntityEvent> ComputeApplicableEventHandlers( IList<EventType> eventTypes, IEntity entity )
		{
			// With no entity or no event types there is nothing to match, so an empty sequence is
			// returned without walking the hierarchy.
			if ( entity == null || !eventTypes.Any() ) {
				return Enumerable.Empty<EntityEvent>();
			}

			// Collects the entity, its generalizations and its specializations into one set, so
			// the entity itself is counted once even though both calls include it. Events on the
			// whole hierarchy are considered because a handler on any of these entities may apply.
			var entities = entity.GeneralizationsIncludingSelf().ToSet();
			entities.AddRange( entity.SpecializationsIncludingSelf() );
			// Keeps only events whose type is among the requested types.
			return entities.SelectMany( relatedEntity => relatedEntity.Events.Where( ev => eventTypes.Contains( ev.Type ) ) );
		}

		public static void AddGoToEventMenu( List<ToolStripItem> menuItems, IEnumerable<EntityEvent> applicableEventHandlers )
		{
			var goToEventMicroflowMenuItem = new ToolStripMenuItem( "Go to event microflow", eventHandlerIcon );

			foreach ( var eventHandler in applicableEventHandlers ) {
				var microflow = eventHandler.Microflow;
				// Handlers without a microflow get no menu entry.
				if ( microflow == null ) {
					continue;
				}
				// Builds the entry text from the moment, the lower-cased event type and the
				// microflow identifier.
				var menuItemText = string.Format( "{0} {1} microflow ({2})", eventHandler.Moment, eventHandler.Type.ToString().ToLowerInvariant(), microflow.Identifier );
				goToEventMicroflowMenuItem.DropDownItems.Add( new ToolStripMenuItem( menuItemText, null, delegate( object param0, EventArgs param1 ) {
					microflow.Edit();
				} ) );
			}
			// The submenu is still added when empty, but disabled. A separator is always added
			// before it.
			goToEventMicroflowMenuItem.Enabled = goToEventMicroflowMenuItem.HasDropDownItems;
			menuItems.Add( new ToolStripSeparator() );
			menuItems.Add( goToEventMicroflowMenuItem );
		}
	}
}
