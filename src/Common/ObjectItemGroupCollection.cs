using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
   /// <summary>
   /// Designed for the diagram ObjectValueDiagram
   /// </summary>
   public class ObjectItemGroupCollection : List<ObjectItemGroup>
   {
       /// <summary>
       /// Get an item by its name (header)
       /// </summary>
       public new ObjectItemGroup this[string name]
       {
           get
           {
               // Returns the first group with that exact name, or null when none matches.
               return Find(group => group.Name == name);
           }
       }
   }
}
