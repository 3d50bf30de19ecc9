/*
 * Immutable description of a development line: the trunk, a named branch, or a custom path. Each
 * kind has its own captions, relative repository URL and icon. Two RevLine instances compare equal
 * when both their kind and their stored name match.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Web;

namespace Zenranix.Modeler.VersionControl
{
  [DebuggerDisplay("RevLine {Caption}")]
  public class RevLine : IRevLine
  {
    protected RevLine(RevLineType type, string branchName)
    {
      Type = type;
      BranchName = branchName;
    }

    public static IRevLine Trunk()
    {
      // The trunk stores "main" as its name. The captions and RelativeUrl ignore it, but equality
      // and hashing use it.
      return new RevLine(RevLineType.Trunk, "main");
    }

    public static IRevLine Branch(string branchName)
    {
      return new RevLine(RevLineType.Branch, branchName);
    }

    public static IRevLine Custom(string relativeUrl)
    {
      // A custom line keeps its URL in BranchName, which is why the custom branches of Caption,
      // ShortCaption and RelativeUrl return that field.
      return new RevLine(RevLineType.Custom, relativeUrl);
    }

    public static IRevLine FromRelativeUri(Uri relativeUri)
    {
      // Example: "branches/feature%20x" decodes to "branches/feature x" and splits into
      // ["branches", "feature x"], which gives Branch("feature x"). RemoveEmptyEntries drops
      // leading and trailing slashes, so "/trunk/" also counts as the trunk.
      var segments = HttpUtility.UrlDecode(relativeUri.ToString())
        .Split(new[] {"/"}, StringSplitOptions.RemoveEmptyEntries);

      if (segments.Length == 1 && segments[0] == "trunk")
        return Trunk();
      else if (segments.Length == 2 && segments[0] == "branches")
        return Branch(segments[1]);

      // Any other shape, such as "branches/a/b" with three segments, becomes a custom line. It
      // keeps the undecoded string.
      return Custom(relativeUri.ToString());
    }

    public RevLineType Type { get; private set; }
    public string BranchName { get; private set; }

    public string Caption
    {
      get
      {
        switch (Type)
        {
          case RevLineType.Trunk:
            return "Main line";
          case RevLineType.Branch:
            return "Branch line '" + BranchName + "'";
          default:
            return BranchName;
        }
      }
    }

    public string ShortCaption
    {
      get
      {
        switch (Type)
        {
          case RevLineType.Trunk:
            return "Main line";
          case RevLineType.Branch:
            return BranchName;
          default:
            return BranchName;
        }
      }
    }

    public string RelativeUrl
    {
      get
      {
        switch (Type)
        {
          case RevLineType.Trunk:
            return "trunk";
          case RevLineType.Branch:
            return "branches/" + BranchName;
          default:
            return BranchName;
        }
      }
    }

    public static bool operator ==(RevLine a, RevLine b)
    {
      return Equals(a, b);
    }

    public static bool operator !=(RevLine a, RevLine b)
    {
      return !(a == b);
    }

    public bool Equals(RevLine other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return Equals(other.Type, Type) && Equals(other.BranchName, BranchName);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != typeof (RevLine)) return false;
      return Equals((RevLine) obj);
    }

    /// <summary>
    /// Mixes the same two fields that Equals(RevLine) compares, so lines that are equal under it
    /// hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return (Type.GetHashCode()*397) ^ BranchName.GetHashCode();
    }

    public Image GetIcon()
    {
      if (Type == RevLineType.Branch)
        return RevIcons.BranchIcon;
      else if (Type == RevLineType.Trunk)
        return RevIcons.TrunkIcon;
      else
        return RevIcons.GenericObjectIcon;
    }
  }

  /// <summary>
  /// Adds a last-changed time on top of the line. The hash and Equals(RevLine) do not look at it.
  /// </summary>
  public class RevLineWithDate : RevLine
  {
    private readonly DateTime lastChanged;

    public RevLineWithDate(RevLineType type, string branchName, DateTime lastChanged)
      : base(type, branchName)
    {
      this.lastChanged = lastChanged;
    }

    public DateTime LastChanged
    {
      get { return lastChanged; }
    }
  }
}
