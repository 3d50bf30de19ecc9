/*
 * Base for one-time project conversions. Subclasses supply a Name and a Convert body, and FixIDs
 * passes the subclass's Name together with a storage root to a DeterministicIDFixer created from
 * the database type cache.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Projects.Conversions
{
	public abstract class OneTimeConversionBase : IOneTimeConversion
	{
		private readonly DeterministicIDFixer idFixer = new DeterministicIDFixer(Database.TypeCache);

		public abstract string Name { get; }
		public abstract void Convert(IProject project);

		public void FixIDs(IStorageObject root)
		{
			idFixer.FixIDs(Name, root);
		}
	}
}
