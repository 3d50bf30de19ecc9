/*
 * An immutable value that describes renaming one identifier to another, with equality and hashing
 * over the pair and a readable description.
 */
namespace Zenranix.Modeler.Common
{
    public sealed class IdentifierRename
    {
        private readonly Identifier oldIdentifier;
        private readonly Identifier newIdentifier;

        public IdentifierRename(Identifier oldIdentifier, Identifier newIdentifier)
        {
            this.oldIdentifier = oldIdentifier;
            this.newIdentifier = newIdentifier;
        }

        public Identifier OldIdentifier
        {
            get { return oldIdentifier; }
        }

        public Identifier NewIdentifier
        {
            get { return newIdentifier; }
        }

        public override string ToString()
        {
            return string.Format("Rename {0} '{1}' to '{2}'.", Utility.Description.Type(oldIdentifier, true), oldIdentifier, newIdentifier);
        }

        /// <summary>
        /// Both identifiers are assumed to be non-null, because equality and hashing call methods
        /// on them.
        /// </summary>
        private bool Equals(IdentifierRename other)
        {
            return oldIdentifier.Equals(other.oldIdentifier) && newIdentifier.Equals(other.newIdentifier);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is IdentifierRename && Equals((IdentifierRename)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 makes the hash depend on order, so renaming A to B and
                // renaming B to A usually hash differently.
                return (oldIdentifier.GetHashCode() * 397) ^ newIdentifier.GetHashCode();
            }
        }
    }
}
