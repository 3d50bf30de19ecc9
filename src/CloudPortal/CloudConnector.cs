/*
 * Keeps the signed-in user's list of cloud apps and wraps the calls to the cloud portal web
 * service. MxID sign-in starts a background fetch of the apps, and sign-out clears them; both
 * paths raise AppsChanged. Every service call builds a new client from the endpoint configuration
 * for the current DTAP environment. Each call sends the fixed service credentials together with
 * the MxID user's name and password, except CanBuildZenranixVersion, which sends only the service
 * credentials. Most methods turn exceptions into a logged Result failure rather than letting them
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Zenranix.Modeler.CloudPortalService;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell;
using NLog;

namespace Zenranix.Modeler.CloudPortal
{
	public class CloudConnector : ICloudConnector
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		private readonly MxID mxid;
		private readonly DtapEnvironment environment;
		private readonly authentication authentication;
		private List<AppInfo> apps;

		public event Action AppsChanged;

		public CloudConnector(MxID mxid, DtapEnvironment environment) {
			this.mxid = mxid;
			this.environment = environment;
			// The same authentication object is passed as the first argument of every service call
			// below.
			this.authentication = new authentication { username = "ws_modeler", password = "SERVICE_PASSWORD_PLACEHOLDER" };
			this.apps = new List<AppInfo>();
			mxid.UserSignedIn += mxid_UserSignedIn;
			mxid.UserSignedOut += mxid_UserSignedOut;
		}

		public string BaseUri {
			get {
				var client = GetClient();
				string uri = client.Endpoint.Address.Uri.ToString();
				return uri.Substring(0, uri.IndexOf("/ws/", StringComparison.Ordinal) + 1);
			}
		}

		public ReadOnlyList<AppInfo> Apps {
			get { return EnumerableUtil.ReadOnly<AppInfo>(apps); }
		}

		/// <summary>
		/// The interface view copies the list into a new List of IAppInfo, so it does not follow
		/// later replacements of apps.
		/// </summary>
		ReadOnlyList<IAppInfo> ICloudConnector.Apps {
			get { return EnumerableUtil.ReadOnly<IAppInfo>(apps.Cast<IAppInfo>().ToList()); }
		}

		private void RaiseAppsChanged() {
			if (AppsChanged != null)
				AppsChanged();
		}

		private void mxid_UserSignedIn() {
			RefreshApps();
		}

		private void mxid_UserSignedOut() {
			apps = new List<AppInfo>();
			RaiseAppsChanged();
		}

		/// <summary>
		/// The endpoint configuration name is "Cloud" followed by the environment's string form,
		/// and a new client is made on each call.
		/// </summary>
		private ModelerIntegrationServicePortTypeClient GetClient() {
			return new ModelerIntegrationServicePortTypeClient("Cloud" + environment);
		}

		/// <summary>
		/// Only the handlers below replace apps, so the list stays unchanged until the background
		/// call finishes.
		/// </summary>
		private void RefreshApps() {
			BackgroundUtil.Do<List<AppInfo>>(GetApps, HandleGetAppsSuccess, HandleGetAppsError, null);
		}

		private void HandleGetAppsSuccess(List<AppInfo> appList) {
			apps = appList;
			RaiseAppsChanged();
		}

		/// <summary>
		/// The list is cleared but AppsChanged is not raised here. A fault whose code name is "401"
		/// is treated as missing cloud access, and any other exception is logged with its details.
		/// </summary>
		private void HandleGetAppsError(Exception e) {
			apps = new List<AppInfo>();
			var fault = e as FaultException;
			if (fault != null && fault.Code.Name == "401") {
				logger.Info("Authentication error while retrieving cloud apps for user '" + mxid.UserName + "'.");
				Dialogs.Error("Unable to retrieve your cloud apps. It appears that you do not have access to the Zenranix Cloud.");
				return;
			}
			logger.ErrorException("Error while retrieving cloud apps.", e);
			Dialogs.Error("Unable to retrieve your cloud apps. Please check whether you can connect to the Zenranix Platform website.");
		}

		/// <summary>
		/// Apps with no licensee get an empty licensee name, and every entry gets return code 0.
		/// </summary>
		private List<AppInfo> GetApps() {
			var response = GetClient().GetApps(authentication, new GetApps { UserName = mxid.UserName, Password = mxid.Password });
			return response
				.Select(a => new AppInfo(0L, a.ID, a.Name, a.Licensee == null ? "" : a.Licensee.Company.Name))
				.ToList();
		}

		/// <summary>
		/// A return code of 0 gives a full AppInfo, where a missing licensee shows as "(30-Day
		/// Trial)". Any other code is passed through with empty name and licensee, so callers must
		/// check ReturnCode as well as the Result.
		/// </summary>
		public Result<AppInfo> GetAppInfo(string applicationID) {
			try {
				var response = GetClient().GetAppInfo(authentication, new GetAppInfo { UserName = mxid.UserName, Password = mxid.Password, ApplicationID = applicationID });
				AppInfo info;
				if (response.AppInfo.ReturnCode == 0L) {
					var application = response.AppInfo.AppInfo.Application;
					info = new AppInfo(0L, applicationID, application.Name, application.Licensee == null ? "(30-Day Trial)" : application.Licensee.Company.Name);
				} else {
					info = new AppInfo(response.AppInfo.ReturnCode, applicationID, "", "");
				}
				return Result.Success<AppInfo>(info);
			} catch (Exception e) {
				logger.ErrorException("Error while calling GetAppInfo.", e);
				return Result.Failure<AppInfo>("An error occurred while requesting information from the Zenranix Cloud." + Environment.NewLine + Environment.NewLine + "Error message: " + e.Message.Trim());
			}
		}

		/// <summary>
		/// The sign-in check sits outside the try block, so callers get the exception rather than a
		/// failed Result. On success, the value is the service's FileID.
		/// </summary>
		public Result<long> CreateMda(string applicationID) {
			if (!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");
			try {
				var response = GetClient().CreateMDA(authentication, new CreateMDA { UserName = mxid.UserName, Password = mxid.Password, ApplicationID = applicationID });
				return Result.Success<long>(response.FileID);
			} catch (Exception e) {
				logger.ErrorException("Error while calling CreateMDA.", e);
				return Result.Failure<long>("An error occurred while uploading your deployment package to the Zenranix Cloud.").WithException(e);
			}
		}

		/// <summary>
		/// The file ID is of the kind CreateMda returns. Service errors are only logged, and the
		/// caller gets no indication of failure.
		/// </summary>
		public void UploadMdaComplete(string applicationID, long fileID) {
			if (!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");
			try {
				GetClient().UploadMDAComplete(authentication, new UploadMDAComplete { UserName = mxid.UserName, Password = mxid.Password, ApplicationID = applicationID, FileID = fileID });
			} catch (Exception e) {
				logger.ErrorException("Error while calling UploadMDAComplete.", e);
			}
		}

		public Result<long> BuildMda(string applicationID, string branch, long revision, int tagMajor, int tagMinor, int tagPatch, string message) {
			if (!mxid.IsUserSignedIn)
				throw new InvalidOperationException("User is not signed in.");
			try {
				var response = GetClient().BuildMDA(authentication, new BuildMDA {
					UserName = mxid.UserName,
					Password = mxid.Password,
					ApplicationID = applicationID,
					Branch = branch,
					Revision = revision,
					TagMajor = tagMajor,
					TagMinor = tagMinor,
					TagPatch = tagPatch,
					TagMessage = message
				});
				return Result.Success<long>(response.Result);
			} catch (Exception e) {
				logger.ErrorException("Error while calling BuildMDA.", e);
				return Result.Failure<long>("An error occurred while building your deployment package in the Zenranix Cloud.").WithException(e);
			}
		}

		/// <summary>
		/// Needs no signed-in user, because no user credentials are sent.
		/// </summary>
		public Result<bool> CanBuildZenranixVersion(string zenranixVersion) {
			try {
				var response = GetClient().CanBuildZenranixVersion(authentication, new CanBuildZenranixVersion { ZenranixVersion = zenranixVersion });
				return Result.Success<bool>(response.Result);
			} catch (Exception e) {
				logger.ErrorException("Error while calling CanBuildZenranixVersion.", e);
				return Result.Failure<bool>("An error occurred while determining whether the Zenranix Cloud can build the selected revision.").WithException(e);
			}
		}
	}
}
