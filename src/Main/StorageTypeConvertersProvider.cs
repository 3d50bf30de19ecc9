/*
 * Base for providers of storage type converters: subclasses register identifier types through
 * RegisterFromString, and ModelerConverters returns those followed by AnyConverters, which is
 * empty unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Main
{
		public abstract class StorageTypeConvertersProvider : IStorageTypeConvertersProvider
		{
				private readonly IList<StorageTypeConverter> modelerConverters = new List<StorageTypeConverter>();

				public virtual IEnumerable<StorageTypeConverter> ModelerConverters
				{
						// Concat is lazy, so each enumeration sees the converters registered up to
						// that moment.
						get { return modelerConverters.Concat(AnyConverters); }
				}

				public virtual IEnumerable<StorageTypeConverter> AnyConverters
				{
						get { yield break; }
				}

				public virtual void Init()
				{
				}

				protected void RegisterFromString<T>() where T : Identifier
				{
						// Registering the same identifier type twice throws.
						if (modelerConverters.Any(c => c.Type == typeof (T)))
								throw new InvalidOperationException("Duplicate registry for " + typeof (T).FullName);

						modelerConverters.Add(StorageTypeConverter.Create<T>());
				}
		}
}
