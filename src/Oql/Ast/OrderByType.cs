/*
 * Sort direction for the ordering clause of a query.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Main;
using System.Reflection;

namespace Zenranix.Modeler.Oql.Ast
{
	/// <summary>
	/// This has the same member order as SortOrderEnum of the retrieve actions, but the two are
	/// separate types and need explicit conversion.
	/// </summary>
	public enum OrderByType
	{
		Ascending,
		Descending
	}

}
