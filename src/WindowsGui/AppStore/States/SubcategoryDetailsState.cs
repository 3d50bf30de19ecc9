/*
 * Subcategory page state: the SubCategoryDetails control receives the subcategory and whatever
 * privacy type the state holds when content is first requested, not at construction.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class SubcategoryDetailsState : AppStoreState
    {
        private readonly MxSubcategory subCategory;

        public SubcategoryDetailsState(AppStoreGuiManager guiManager, MxSubcategory subCategory) : base(guiManager)
        {
            this.subCategory = subCategory;
        }

        protected override UserControl CreateContentControl()
        {
            return new SubCategoryDetails(GuiManager, subCategory, PrivacyType);
        }
    }
}
