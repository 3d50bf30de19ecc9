// Stand-in for Wintellect.PowerCollections.Pair<TFirst, TSecond>, written for this project from its callers:
// an immutable pair of two values.

namespace Wintellect.PowerCollections
{
    public struct Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; }

        public TSecond Second { get; }
    }
}
