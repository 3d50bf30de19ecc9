/*
 * Fills a given tool strip, refreshes it through Update, and carries a float Weight.
 */
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Actions;

namespace Zenranix.Modeler.MainForms
{
	public interface IToolStripProvider
	{
		void InitOnStrip(ToolStrip toolStrip);

		void Update();

		float Weight { get; }
	}
}
