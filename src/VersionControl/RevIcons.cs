/*
 * Holds the shared images for version-control views, each loaded once from the application's
 * resources: small status icons, generic object icons, an inherited-change overlay,
 * conflict-resolution action images, and branch and trunk images.
 */
namespace Zenranix.Modeler.VersionControl {
	using System.Drawing;
	using Zenranix.Modeler.Properties;

	/// <summary>
	/// Every caller gets the same Image instance from these static fields, so disposing one affects
	/// every other use of it.
	/// </summary>
	public static class RevIcons {
	    public static readonly Image NormalIcon = Resources.RevNormal_Small;
		public static readonly Image AddedIcon = Resources.RevAdded_Small;
		public static readonly Image DeletedIcon = Resources.RevDeleted_Small;
		public static readonly Image MovedIcon = Resources.RevMoved_Small;
		public static readonly Image ModifiedIcon = Resources.RevModified_Small;
        public static readonly Image UsedIcon = Resources.RevUsed_Small;
        public static readonly Image ConflictedIcon = Resources.RevConflicted_Small;

        public static readonly Image GenericObjectIcon = Resources.RevGenericObject;
        public static readonly Image GenericObjectListIcon = Resources.RevGenericObjectList;

		public static readonly Image InheritedChangeOverlay = Resources.RevInheritedChange_Overlay;
        
        public static readonly Image MarkAsResolvedIcon = Resources.RevMarkAsResolved;
        public static readonly Image ResolveUsingHeadIcon = Resources.RevResolveUsingHead;
		
		public static readonly Image BranchIcon = Resources.RevBranch;
		public static readonly Image TrunkIcon = Resources.RevTrunk;
	}
}
