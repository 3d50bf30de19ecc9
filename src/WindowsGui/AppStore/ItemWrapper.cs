using System;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>An enum value as an item of a combo box, shown by the given caption.</summary>
    public class ItemWrapper
    {
        private readonly Func<Enum, string> getCaption;

        public ItemWrapper(Enum value, Func<Enum, string> getCaption)
        {
            Value = value;
            this.getCaption = getCaption;
        }

        public Enum Value { get; private set; }

        public override string ToString()
        {
            return getCaption(Value);
        }
    }
}
