using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
   /// <summary>
   /// Designed for the ObjectItemGroup
   /// </summary>
   public class ObjectItemCollection : List<ObjectItem>
   {
       /// <summary>
       /// An overload, value can either be an integer, or an item object
       /// </summary>
       public new ObjectItem this[object obj]
       {
           get
           {
               // A boxed int is taken as a position, so an item that is itself an int can never be
               // looked up by value.
               if (obj is int)
                   return base[(int)obj];
               // Returns null when no item matches.
               return Find(item => Equals(item.Item, obj));
           }
       }
   }
}
