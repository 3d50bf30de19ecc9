/*
 * Records one place where an identifier refers to an object, along with the kind of usage. Apply
 * copies the object's current identifier, including any parent part, into the stored identifier so
 * the reference follows renames.
 */
namespace Zenranix.Modeler.Common
{
	public class ObjectUsage
	{
		private readonly IIdentifier identifier;
		private readonly IIdentifiable obj;
		private readonly Usage usage;

		public ObjectUsage(IIdentifier identifier, IIdentifiable obj, Usage usage)
		{
			this.identifier = identifier;
			this.obj = obj;
			this.usage = usage;
		}

		public IIdentifier Identifier
		{
			get { return identifier; }
		}

		public IIdentifiable Obj
		{
			get { return obj; }
		}

		public Usage Usage
		{
			get { return usage; }
		}

		public void Apply()
		{
			identifier.MakeIdenticalTo(obj.Identifier);
		}
	}
}
