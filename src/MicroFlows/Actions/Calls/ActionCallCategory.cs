/*
 * Registers the microflow action category "Action call activities" as a MEF export, with weight 2,
 * a shared resource icon and Flexible false. The Java action and microflow call action types join
 * this category through its NAME constant.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls
{
	[Export(typeof(IMicroflowActionCategory))]
	public class ActionCallCategory : IMicroflowActionCategory
	{
		public const string NAME = "Action call activities";
		private static readonly Image icon = Resources.Activity;

		public float Weight
		{
			get { return 2; }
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
