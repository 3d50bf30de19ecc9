using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths
{
    public class AttributePathSelectorEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var attributePathContainerView = Common.UITypeEditorUtil.ExtractDocumentObject<IAttributePathContainerView>(context);
            
            // The incoming value is cast directly, so the editor only suits properties of type
            // AttributePath.
            var attributePathsNodeResult = attributePathContainerView.GetAttributePathsNode((AttributePath) value);
            if (!attributePathsNodeResult.Successful) {
                Dialogs.Error(attributePathsNodeResult.ErrorMessage);
                // Returning the incoming value leaves the property as it was after the error
                // dialog.
                return value;
            }
            
            var attributePath = GeneralSelector.OldSelect<AttributePath>("Select Attribute"
                                            			, ListUtil.New(new[]{attributePathsNodeResult.Value})
                                            			, true, value, true);
			// A cancelled selection keeps the old value.
			return attributePath.Successful ? attributePath.Value : value;
        }
        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
