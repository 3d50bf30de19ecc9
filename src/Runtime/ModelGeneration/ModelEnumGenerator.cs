/*
 * Renders one model enum into a StringBuilder through a Nustache template. The enum's package
 * name, its name and one item per value go into an anonymous data object.
 */
using System;
using System.Linq;
using System.Text;
using Nustache.Core;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
    internal class ModelEnumGenerator
    {
        private readonly ModelEnum enumm;

        public ModelEnumGenerator(ModelEnum enumm)
        {
            this.enumm = enumm;
        }

        public void GenerateEnum(StringBuilder sb)
        {
            // Last() throws on an empty Values list. Because the comparison below is by value, a
            // duplicate of the last value would also be flagged as last.
            var lastValue = enumm.Values.Last();
            var data = new
                       {
                           entityName = enumm.PackageName,
                           enumName = enumm.Name,
                           items = enumm.Values.Select(v => new { typeName = v.ToUpperInvariant(), param = v, last = v == lastValue })
                       };

            sb.Append(Render.StringToString(Templates.ModelEnum, data));
        }
    }
}
