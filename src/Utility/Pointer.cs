using System;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Reads and writes a value held somewhere else (a property, a field) through a getter and a setter.
    /// </summary>
    public class Pointer<T>
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;

        public Pointer(Func<T> getter, Action<T> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public T Get()
        {
            return getter();
        }

        public void Set(T value)
        {
            setter(value);
        }
    }

    /// <summary>
    /// The non-generic name that files import as an alias (<c>using Pointer = Zenranix.Modeler.Utility.Pointer;</c>).
    /// </summary>
    public static class Pointer
    {
    }

    public static class PointerUtil
    {
        public static Pointer<T> New<T>(Func<T> getter, Action<T> setter)
        {
            return new Pointer<T>(getter, setter);
        }
    }
}
