namespace Zenranix.Modeler.Utility
{
    public static class HashUtil
    {
        /// <summary>
        /// One hash code for two, depending on their order.
        /// </summary>
        public static int Combine(int hashCode1, int hashCode2)
        {
            return new[] { hashCode1, hashCode2 }.Combine();
        }

        /// <summary>
        /// One hash code for several, depending on their order.
        /// </summary>
        public static int Combine(this int[] hashCodes)
        {
            unchecked
            {
                int hash = 17;
                foreach (var hashCode in hashCodes)
                    hash = hash * 31 + hashCode;
                return hash;
            }
        }
    }
}
