using System;
using System.Collections;
using System.Linq;
using Zenranix.Modeler.Storage.Caches;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Gives the objects below a root IDs that depend only on where they sit (the container's
    /// ID, the property, the type and the position), so that running the same conversion on
    /// two copies of a model gives the same IDs.
    /// </summary>
    public class DeterministicIDFixer
    {
        private readonly TypeCache typeCache;

        public DeterministicIDFixer(TypeCache typeCache)
        {
            this.typeCache = typeCache;
        }

        /// <summary>
        /// Renews the IDs of every object below root (the root keeps its ID). The context keeps
        /// the IDs of different conversions apart.
        /// </summary>
        public void FixIDs(string context, IStorageObject root)
        {
            FixChildren(context, root);
        }

        private void FixChildren(string context, IStorageObject container)
        {
            var cachedType = typeCache.FindCachedType(container.GetType());
            foreach (var property in cachedType.GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true))
            {
                if (!property.CanRead)
                    continue;
                var value = property.GetValue(container);
                var items = property.IsList
                    ? (value == null ? new object[0] : ((IEnumerable)value).Cast<object>().ToArray())
                    : new[] { value };
                for (int index = 0; index < items.Length; index++)
                {
                    var child = items[index] as IStorageObject;
                    if (child == null || child is IStorageUnit || typeCache.TryFindCachedType(child.GetType()) == null)
                        continue;
                    object childContainer;
                    if (ObjectWriter.TryGetContainer(child, out childContainer) && childContainer != null && !ReferenceEquals(childContainer, container))
                        continue;
                    var childTypeName = typeCache.FindCachedType(child.GetType()).Attribute.QualifiedName;
                    var storageObject = child as StorageObject;
                    child.ID = storageObject != null
                        ? storageObject.GetDeterministicID(container.ID, context, property.Name, childTypeName, index)
                        : GuidUtil.Create(container.ID, context + "/" + property.Name + "/" + childTypeName + "/" + index);
                    FixChildren(context, child);
                }
            }
        }
    }
}
