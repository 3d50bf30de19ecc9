using System;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// Plugin interface for extension providers to provide common system texts
    /// </summary>
    public interface ISystemTextProvider
    {
        /// <summary>
        /// Registers each text through the callback, by key and info.
        /// </summary>
        void RegisterTexts(Action<string, SystemTextInfo> addText);
    }
}
