/*
 * Holds the result of a cloud app lookup: a return code, ID, name and licensee name, all set once
 * in the constructor and read-only afterwards.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.CloudPortal
{
	public class AppInfo : IAppInfo
	{
        public AppInfo(long returnCode, string appId, string appName, string licenseeName) {
            this.ReturnCode = returnCode;
            this.ID = appId;
            this.AppName = appName;
			this.LicenseeName = licenseeName;
        }

        public long ReturnCode { get;  private set; }
		public string ID { get; private set; }
		public string AppName { get;  private set; }
		public string LicenseeName { get; private set; }
	}
}
