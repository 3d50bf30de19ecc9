/*
 * Metadata saved as JSON with each revision (RevLogItem reads it from mx:metadata): the branch,
 * the modeler version, the changed model units and the related stories. The constructors set empty
 * defaults, so fields missing from the JSON stay empty strings, empty lists, Guid.Empty or 0
 * instead of null.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.VersionControl
{
    public class RevisionMetadata
    {
        public RevisionMetadata()
        {
            BranchName = "";
            ModelerVersion = "";
            ModelChanges = new List<ModelChange>();
            RelatedStories = new List<RelatedStory>();
        }
        
        public string BranchName { get; set; }
        public string ModelerVersion { get; set; }
        public List<ModelChange> ModelChanges { get; private set; }
        public List<RelatedStory> RelatedStories { get; private set; }

        public static RevisionMetadata FromJson(string json)
        {
            return JsonConvert.DeserializeObject<RevisionMetadata>(json);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    // These fields are stored as JSON in revision properties, so changing them would break earlier revisions.
    // New fields can be added as long as backwards-compatibility is kept.
    public class ModelChange
    {
        public ModelChange()
        {
            Status = "";
            UnitID = Guid.Empty;
            UnitType = "";
            UnitName = "";
            Module = "";
        }
        
        public string Status { get; set; }
        public Guid UnitID { get; set; }
        public string UnitType { get; set; }
        public string UnitName { get; set; }
        public string Module { get; set; }

        public System.Drawing.Image GetStatusIcon()
        {
            // Status holds the name of a ProjectStatusKind value, which is parsed to pick the
            // icon.
            return RevUtil.GetIcon(this.Status.Parse<VersionControl.Status.ProjectStatusKind>());
        }

        public string GetUnitDescription()
        {
            // A cached type gives its description. Otherwise a name with exactly one '$', such as
            // "Pages$Page", keeps the part after it ("Page"). Any other name is kept whole. The
            // result then goes through DeCamelCase.
            var type = Storage.Database.TypeCache.HasType(this.UnitType)
                ? Description.Type(Storage.Database.TypeCache.GetCachedType(this.UnitType).Type)
                : this.UnitType.Split('$').Apply(a => a.Length == 2 ? a[1] : this.UnitType).DeCamelCase(false);

            // A non-empty name is appended in quotes, such as Page 'Home'; an empty name adds
            // nothing.
            var name = String.IsNullOrEmpty(UnitName) ? "" : " '" + UnitName + "'";
            return type + name;
        }
    }

    public class RelatedStory
    {
        public RelatedStory()
        {
            ID = 0;
            Title = "";
        }

        public long ID { get; set; }
        public string Title { get; set; }
    }
}
