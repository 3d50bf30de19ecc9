/*
 * Property-grid editor that opens a modal dialog for choosing an entity path. EditValue finds the
 * document object behind the grid through UITypeEditorUtil, gathers its connector nodes and shows
 * a general selector over them. If the nodes cannot be obtained, an error dialog shows the
 * container's message. Whenever no path is chosen, the incoming value is returned unchanged.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Core;
using System.Drawing.Design;
using System.ComponentModel;

namespace Zenranix.Modeler.Common
{
	public class EntityPathSelectorEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IEntityPathContainerView o = UITypeEditorUtil.ExtractDocumentObject<IEntityPathContainerView>(context);
			EntityPath path = (EntityPath) value;
			SelectEntityPath(o, ref path);
			return path;
		}

		private static bool SelectEntityPath(IEntityPathContainerView entityPathContainer, ref EntityPath entityPath)
		{
			string str = "";
			// GetConnectorNodes signals failure by returning null and fills str with the reason
			// shown to the user.
			List<Node> connectorNodes = entityPathContainer.GetConnectorNodes(ref str);
			if (connectorNodes == null)
			{
				Dialogs.Error(str);
				return false;
			}

			// The selector receives the current path when there is one, otherwise the element's
			// module.
			object module;
			if (entityPath != null)
				module = entityPath;
			else
				module = entityPathContainer.Element.GetModule();

			Result<EntityPath> result = GeneralSelector.OldSelect<EntityPath>("Select Entity", connectorNodes, false, module, true, null, null, false, null);
			if (result.Failed)
				return false;
			// entityPath is only overwritten after a successful selection, so EditValue returns
			// the original path otherwise.
			entityPath = result.Value;
			return true;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
