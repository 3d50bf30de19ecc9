/*
 * Holds one time zone entry as a raw offset, a code and a description, all set once by the
 * constructor.
 */
namespace Zenranix.Modeler.Settings
{
    public class MxTimeZone
    {
        public int RawOffset { get; private set; }
        public string Code { get; private set; }
        public string Description { get; private set; }

        public MxTimeZone(int rawOffset, string code, string description)
        {
            RawOffset = rawOffset;
            Code = code;
            Description = description;
        }
    }
}
