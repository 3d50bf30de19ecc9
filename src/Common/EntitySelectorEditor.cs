/*
 * Property-grid editor that opens a modal entity picker scoped to the edited object's module. It
 * resolves the current EntityIdentifier to an entity to pass to the picker and stores the chosen
 * entity's identifier back into the property.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public class EntitySelectorEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var module = UITypeEditorUtil.ExtractDocumentObject<IDocumentObject>(context).GetModule();
			EntityIdentifier entityId = value as EntityIdentifier;
			Option<IEntity> result = CommonSelectors.SelectEntity(module, entityId.ApplyResolve(module), true);
			// Maps the chosen entity to its identifier while keeping "nothing chosen" distinct
			// from a null choice.
			Option<EntityIdentifier> option = result.Select(e => e != null ? e.Identifier : null);
			if (option.HasValue)
			{
				return option.Value;
			}
			// Cancelling the picker keeps the previous entity; "None" gives null above.
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
