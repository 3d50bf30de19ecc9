/*
 * Tree entry for a single value such as a variable, attribute or reference. It keeps the full text
 * for the value dialog and a display text. The display text is either the one given or the full
 * text compacted and cut to at most 256 characters. The icon is picked by value type, with a blank
 * 16x16 bitmap for placeholders.
 */
using System;
using System.Drawing;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public class SimpleValue : DebuggerValue
  {
    private readonly SimpleValueType type;
    private readonly string typeName;
    private readonly string fullValue;
    private readonly string displayValue;

    private static readonly Image variableIcon = Resources.DebuggerVariable;
    private static readonly Image attributeIcon = Resources.DebuggerAttribute;
    private static readonly Image referenceIcon = Resources.DebuggerObject;
    private static readonly Image referenceSetIcon = Resources.DebuggerList;
    private static readonly Image emptyIcon = new Bitmap(16, 16);

    public SimpleValue(SimpleValueType type, string name, string typeName, string fullValue, string displayValue = null) : base(name)
    {
      this.type = type;
      this.typeName = typeName;
      this.fullValue = fullValue;
      this.displayValue = displayValue;
    }

    public override Image Icon
    {
      get
      {
        switch (type)
        {
          case SimpleValueType.Variable:
            return variableIcon;
          case SimpleValueType.Attribute:
            return attributeIcon;
          case SimpleValueType.Reference:
            return referenceIcon;
          case SimpleValueType.ReferenceSet:
            return referenceSetIcon;
          case SimpleValueType.Placeholder:
            return emptyIcon;
        }
        // Reached only for a SimpleValueType not handled above.
        throw new ArgumentOutOfRangeException();
      }
    }

    public override string TypeName { get { return typeName; } }
    /// <summary>
    /// Without an explicit display text, truncation is recomputed on every read.
    /// </summary>
    public override string Value { get { return displayValue ?? TruncateValue(fullValue); } }

    /// <summary>
    /// Compactify runs first, so the length test applies to its output. A 300-character result
    /// becomes Truncate(253) plus "...", 256 characters in all, while results of 256 or fewer pass
    /// unchanged.
    /// </summary>
    public static string TruncateValue(string value)
    {
      var result = value.Compactify();
      if (result.Length > 256)
      {
        return result.Truncate(253) + "...";
      }
      return result;
    }

    public string FullValue { get { return fullValue; } }
  }
}
