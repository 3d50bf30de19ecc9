/*
 * Tracks which registered one-time conversions have been applied to a project and runs the rest.
 * Each marker ID is derived from this unit's ID and the conversion name, so a given name always
 * maps to the same marker. DoOneTimeConversions records every registered conversion as living
 * while running it. Purge then drops markers whose conversion was not seen in that pass and
 * empties the living set, so it belongs after DoOneTimeConversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Conversions
{
  [ModelClass("Projects", "ProjectConversion")]
  public class ProjectConversion : StorageUnit
  {
    private readonly IProject project;
    private readonly IList<OneTimeConversionMarker> markers;
    private readonly HashSet<Guid> livingConversionIDs;

    public ProjectConversion(IProject container)
      : base(container)
    {
      project = container;
      ID = GuidUtil.Create(container.ID, "ProjectConversion");
      // Markers are seeded for every currently registered conversion, so PerformOneTimeConversion
      // skips all of them for a unit built by this constructor.
      markers = new List<OneTimeConversionMarker>(PluginBase<OneTimeConversionRegistry>.Instance.OneTimeConversions.Select(t => new OneTimeConversionMarker(this, GuidUtil.Create(ID, t.Name), t.Name)));
      livingConversionIDs = new HashSet<Guid>();
    }

    [ModelProperty("OneTimeConversions", RetentionType.ModelAndDatabase, Mergeable = true)]
    public IList<OneTimeConversionMarker> Markers
    {
      get
      {
        return markers;
      }
    }

    public bool DoOneTimeConversions()
    {
      bool converted = false;
      foreach (IOneTimeConversion oneTimeConversion in PluginBase<OneTimeConversionRegistry>.Instance.OneTimeConversions)
      {
        // The non-short-circuit |= lets every conversion run even after one has reported true.
        converted |= PerformOneTimeConversion(oneTimeConversion);
      }
      return converted;
    }

    private bool PerformOneTimeConversion(IOneTimeConversion oneTimeConversion)
    {
      var conversionName = oneTimeConversion.Name;
      var conversionID = GuidUtil.Create(ID, conversionName);

      // Two conversions with the same name would map to one ID, and that is rejected within a
      // single pass.
      Validate.Precondition(!livingConversionIDs.Contains(conversionID), "A conversion named '" + conversionName + "' already exists.");
      livingConversionIDs.Add(conversionID);

      if (markers.Any(c => c.ID == conversionID))
        return false; // Skip
      oneTimeConversion.Convert(project);
      markers.Add(new OneTimeConversionMarker(this, conversionID, conversionName));
      return true; // OneTimeConversion performed
    }

    public bool Purge()
    {
      // Removes any marker whose conversion was not seen since the last Purge.
      bool purged = markers.RemoveAll(c => !livingConversionIDs.Contains(c.ID)) > 0;
      livingConversionIDs.Clear();
      return purged;
    }
  }
}
