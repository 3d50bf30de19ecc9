/*
 * Fills a given menu strip, refreshes it through Update, and carries a float Weight.
 */
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Actions;
namespace Zenranix.Modeler.MainForms
{
	public interface IMenuStripProvider
	{
		void InitOnStrip(MenuStrip menuStrip);

		void Update();

		float Weight { get; }
	}
}
