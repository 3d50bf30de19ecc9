using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Utility.Images;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Maps model types to the images that trees, grids and tabs show for them. Get accepts a type
    /// or an object; an object that provides its own image wins, otherwise the image registered for
    /// the nearest type (the type itself, its base types, then its interfaces) is returned, or null.
    /// </summary>
    public static class ImageRegistry
    {
        private static readonly Dictionary<Type, Image> images = new Dictionary<Type, Image>();
        private static readonly object sync = new object();

        public static void Register(Type type, Image image)
        {
            lock (sync)
            {
                images[type] = image;
            }
        }

        public static bool Has(Type type)
        {
            return Find(type) != null;
        }

        public static Image Get(object obj)
        {
            if (obj == null)
                return null;

            var type = obj as Type;
            if (type == null)
            {
                var provider = obj as IDynamicImageProvider;
                if (provider != null && provider.Image != null)
                    return provider.Image;
                type = obj.GetType();
            }
            return Find(type);
        }

        private static Image Find(Type type)
        {
            lock (sync)
            {
                Image image;
                for (var t = type; t != null; t = t.BaseType)
                {
                    if (images.TryGetValue(t, out image))
                        return image;
                }
                foreach (var i in type.GetInterfaces())
                {
                    if (images.TryGetValue(i, out image))
                        return image;
                }
                return null;
            }
        }
    }
}
