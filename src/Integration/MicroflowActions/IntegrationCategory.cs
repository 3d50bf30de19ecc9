/*
 * Registers the microflow action category "Integration activities" as an IMicroflowActionCategory
 * export, so MEF can discover it. The category has a fixed weight of 5, a resource icon that all
 * instances share, and Flexible set to false.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Integration.MicroflowActions
{
	[Export(typeof(Zenranix.Modeler.MicroFlows.Actions.IMicroflowActionCategory))]
	public class IntegrationCategory : Zenranix.Modeler.MicroFlows.Actions.IMicroflowActionCategory
	{
		public const string NAME = "Integration activities";
		private static readonly Image icon = Resources.Integration;

		public float Weight
		{
			// Fixed ordering weight; the other categories shown use 2 and 6.
			get { return 5; }
		}

		public String Name
		{
			get { return NAME; }
		}

    public Image Icon
    {
      get { return icon; }
    }

		public bool Flexible
		{
			get { return false; }
		}
	}
}
