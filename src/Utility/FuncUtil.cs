using System;

namespace Zenranix.Modeler.Utility
{
    public static class FuncUtil
    {
        /// <summary>
        /// Lets a lambda be given a type where the compiler cannot infer one.
        /// </summary>
        public static Func<T> New<T>(Func<T> func)
        {
            return func;
        }

        /// <summary>
        /// Calls the action unless it is null.
        /// </summary>
        public static void CallMeMaybe(this Action action)
        {
            if (action != null)
                action();
        }
    }
}
