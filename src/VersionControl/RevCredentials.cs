/*
 * Supplies network credentials built from the user name and password currently held by the
 * MxIDConnector, whatever the URI or authentication type.
 */
using System;
using System.Net;
using Zenranix.Modeler.MxIDConnector;

namespace Zenranix.Modeler.VersionControl
{
	public class RevCredentials : ICredentials
	{
		public NetworkCredential GetCredential(Uri uri, string authType)
		{
			return new NetworkCredential(ModelerGui.Instance.MxIDConnector.UserName, ModelerGui.Instance.MxIDConnector.Password);
		}
	}
}
