/*
 * Gathers storage type converters from every imported provider and forwards initialization to
 * them. MEF fills Providers through ImportMany. Init calls each provider's Init, and
 * ModelerConverters flattens all providers' converters into one sequence.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Main
{
    [Export(typeof(IPlugin))]
    public class StorageTypeConverterRegistry : PluginBase<StorageTypeConverterRegistry>
    {
        /// <summary>
        /// MEF fills this with every exported IStorageTypeConvertersProvider found in the
        /// composition container.
        /// </summary>
        [ImportMany]
        private IEnumerable<IStorageTypeConvertersProvider> Providers { get; set; }

        public IEnumerable<StorageTypeConverter> ModelerConverters
        {
            // SelectMany is lazy, so the providers are queried again on each enumeration and are
            // never cached here.
            get { return Providers.SelectMany(x => x.ModelerConverters); }
        }

        public override void Init()
        {
            foreach (IStorageTypeConvertersProvider provider in Providers)
            {
                provider.Init();
            }
        }
    }
}
