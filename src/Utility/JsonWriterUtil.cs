using Newtonsoft.Json;

namespace Zenranix.Modeler.Utility
{
    public static class JsonWriterUtil
    {
        /// <summary>
        /// Writes a property with its value.
        /// </summary>
        public static void WriteProperty(this JsonWriter writer, string name, object value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }
    }
}
