using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Conversions
{
    class RemoveDuplicateIDsConversion : OneTimeConversionBase
    {
        public override string Name { get { return "RemoveDuplicateIDsConversion"; }}

        public override void Convert(IProject project)
        {
            var idCounters = new Dictionary<Guid, int>();
            (project as IStorageObject).ForEachStorageObjectDo<IStorageObject>(obj =>
            {
                // To get rid of duplicate IDs, we 1) keep track of the unique IDs, and 2) when a duplicate
                // is found, change the ID to something else, by adding 'Duplicate#'.

                int count = idCounters.GetOrDefault(obj.ID, 0);
                idCounters[obj.ID] = count + 1;

                // The counter is keyed by the original ID, so renamed objects are never compared
                // against their new IDs.
                if (count > 0) obj.ID = GuidUtil.Create(obj.ID, "Duplicate" + count);

                return true;
            });
        }

    }
}
