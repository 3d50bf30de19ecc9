/*
 * Static forwarders for form code that calls the group's Add methods through a helper. Each one
 * passes its arguments straight to the matching method of the given IGroup and returns the spec
 * that method created and added. AddTextBox passes no maxLength, so the group's default of 0
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>The group's Add methods in static form, as older form code calls them.</summary>
    public static class GroupBaseUtil
    {
        public static GroupBoxSpec AddGroupBox(IGroup group, string title)
        {
            return group.AddGroupBox(title);
        }

        public static LabelSpec AddLabel(IGroup group, string text, int fontSize = 0, FontStyle fontStyle = FontStyle.Regular)
        {
            return group.AddLabel(text, fontSize, fontStyle);
        }

        public static TextBoxSpec AddTextBox(IGroup group, string name)
        {
            return group.AddTextBox(name);
        }

        public static GridSpec<T> AddGrid<T>(IGroup group, string name, Func<IEnumerable<T>> getItems, Action<GridConfig<T>> initGrid, int height = 200)
        {
            return group.AddGrid(name, getItems, initGrid, height);
        }
    }
}
