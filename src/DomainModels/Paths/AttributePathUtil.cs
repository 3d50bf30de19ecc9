using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths
{
    /// <summary>
    /// A number of routines related to AttributePath.
    /// </summary>
    public static class AttributePathUtil
    {
        public static string ToStringWithStartpoint(Common.Identifier<IEntity> entityId, AttributePath attributePath)
        {
            // The string starts at the given entity and is built by AttributePath's runtime
            // formatter.
            return AttributePath.ToRuntimeStringWithStartpoint(entityId, attributePath);
        }

        public static string ToStringWithStartpoint(EntityPath entityPath, AttributePath attributePath)
        {
            // The path's end point becomes the start entity, so the attribute is written relative
            // to where the entity path ends.
            return ToStringWithStartpoint(entityPath.EndPointId, attributePath);
        }

        public static IAttr ResolveNullable(this AttributePath attributePath)
        {
            return attributePath.Apply(p => p.Resolve());
        }
      
        public static ToolStripMenuItem GetGotoAttributeMenuItem(string caption, AttributePath attributePath)
        {
            // The attribute is captured when the item is built, so the item is enabled only if the
            // path had an attribute then, and later changes to the path are not seen.
            var attribute = attributePath.Apply(ap => ap.Attribute);
            return new ToolStripMenuItem(caption, ImageRegistry.Get(typeof(Attr)), (sender, args) =>
                                         DocumentUtil.Edit(attribute.GetDocument(), attribute)) { Enabled = attribute != null };
        }

        /// <summary>
        /// Own attributes use the first icon and inherited ones the second; both are loaded once
        /// for the static class.
        /// </summary>
        static readonly Image attrIcon          = Resources.attribute;
        static readonly Image inheritedAttrIcon = Resources.attribute_inherited;

        
        /// <summary>
        /// Creates a menu item that allows the user to select an attribute from the context.
        /// </summary>
        public static ToolStripMenuItem GetSelectAttributeMenuItem(IOldAttributePathContextProvider contextProvider, string caption, AttributePath attributePath, Action<AttributePath> setAttributePath)
        {
            // The caption and setter are checked; contextProvider is not.
            Validate.StringArgument(caption, "caption");
            Validate.ArgumentNotNull(setAttributePath, "setAttributePath");
            
            var menuItem = new ToolStripMenuItem(caption);
            
            var attributePathsNodeResult = contextProvider.GetAttributePathsNode(attributePath);
            // When the context cannot supply the tree, the item is returned disabled with the
            // reason as its tooltip and no submenu.
            if (!attributePathsNodeResult.Successful) {
                menuItem.Enabled     = false;
                menuItem.ToolTipText = attributePathsNodeResult.ErrorMessage;
                return menuItem;
            }
           
            // Submenu order is the entity's direct attribute paths, then "Other...", then "None".
            menuItem.DropDownItems.AddRange(GetDirectAttributeMenuItems(attributePathsNodeResult.Value, setAttributePath).ToArray());
            menuItem.DropDownItems.Add(GetSelectOtherAttributeMenuItem(attributePathsNodeResult.Value, attributePath, setAttributePath));
            menuItem.DropDownItems.Add(GetNoneMenuItem(setAttributePath));
            return menuItem;
        }
        
        /// <summary>
        /// The entity node's Object must be an EntityPath, or the cast throws. Only children
        /// holding an AttributePath become items; other children are skipped.
        /// </summary>
        static List<ToolStripItem> GetDirectAttributeMenuItems(Utility.Trees.Node entityNode, Action<AttributePath> setAttributePath)
        {
            var toolStripItems = new List<ToolStripItem>();
            
            var entity = ((EntityPath) entityNode.Object).EndPoint;
            
            var nodes = entityNode.GetChildren().Where(n => n.Object is AttributePath);
            foreach (var node in nodes)
            {
                // attrPath is a fresh local on each iteration, so every click handler sets its own
                // path.
                var attrPath = (AttributePath) node.Object;
                // An attribute missing from the end entity's own Attributes list is treated as
                // inherited. For example, one defined on a generalization gets the inherited icon.
                var isInherited = !entity.Attributes.Contains(attrPath.Attribute);
                
                toolStripItems.Add(
                    new ToolStripMenuItem(attrPath.AttributeId.Name, isInherited ? inheritedAttrIcon : attrIcon, 
                        (s,e) => setAttributePath(attrPath)));
            }
            return toolStripItems;
        }

        static ToolStripMenuItem GetSelectOtherAttributeMenuItem(Utility.Trees.Node entityNode, AttributePath attributePath, Action<AttributePath> setAttributePath)
        {
            // The full selector starts from the entity node and the current path; the setter runs
            // only on a successful selection.
            return new ToolStripMenuItem("Other...", null, (s, e) => {
                var list = new List<Utility.Trees.Node>() {entityNode};
                var result = GeneralSelector.OldSelect<AttributePath>("Select Attribute", list, true, attributePath, true);
                if (result.Successful)
                    setAttributePath(result.Value);
            });
        }

        static ToolStripMenuItem GetNoneMenuItem(Action<AttributePath> setAttributePath)
        {
            // Choosing None passes null to the setter, which clears the selection.
            return new ToolStripMenuItem("None", null, (s, e) => setAttributePath(null));
        }
      
        public static void RegisterGotoAttributeMenuItem(string caption, string category, AttributePath attributePath, TaskRegistry registry)
        {
            var attribute = attributePath.Apply(p => p.Attribute);
            // Without an attribute, the registry receives a failed Result with an empty message
            // instead of an action.
            var result = attribute == null 
                       ? Result.Failure<Action>("") 
                       : Result.Success<Action>(() => EditAttribute(attribute));
            
            registry.RegisterAction(caption, result, category, attrIcon, Keys.None);
        }
        
        static void EditAttribute(IAttr attribute)
        {
            var document = attribute.GetDocument();
            // An attribute without a document is not opened.
            if (document != null)
                DocumentUtil.Edit(document, attribute);
        }
        
        
        /// <summary>
        /// Mirrors GetDirectAttributeMenuItems, but each attribute becomes a registered action with
        /// an empty category.
        /// </summary>
        static void RegisterDirectAttributeMenuItems(TaskRegistry registry, Utility.Trees.Node entityNode, Action<AttributePath> setAttributePath)
        {
            var entity = ((EntityPath) entityNode.Object).EndPoint;
            
            var nodes = entityNode.GetChildren().Where(n => n.Object is AttributePath);
            foreach (var node in nodes)
            {
                var attrPath = (AttributePath) node.Object;
                var isInherited = !entity.Attributes.Contains(attrPath.Attribute);
                
                registry.RegisterAction(attrPath.AttributeId.Name, 
                                        () => setAttributePath(attrPath), "",
                                        image: isInherited ? inheritedAttrIcon : attrIcon);
            }
        }
        
        static void RegisterSelectOtherAttributeMenuItem(TaskRegistry registry, Utility.Trees.Node entityNode, Utility.Pointer<AttributePath> attributePathPtr)
        {
            // The Pointer is read and written only when the action runs, so it always works on the
            // current value.
            registry.RegisterAction("Other...", () => DoSelectAttribute(entityNode, attributePathPtr));
        }
        
        static void DoSelectAttribute(Utility.Trees.Node entityNode, Utility.Pointer<AttributePath> attributePathPtr)
        {
            var list = new List<Utility.Trees.Node>() {entityNode};
            // The selector starts from the pointer's value at click time; only a successful
            // selection is written back.
            var result = GeneralSelector.OldSelect<AttributePath>("Select Attribute", list, true, attributePathPtr.Get(), true);
            if (result.Successful)
                attributePathPtr.Set(result.Value);
        }

        static void RegisterNoneMenuItem(TaskRegistry registry, Action<AttributePath> setAttributePath)
        {
            registry.RegisterAction("None", () => setAttributePath(null));
        }
    }
}
