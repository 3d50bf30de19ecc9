/*
 * Wraps a Subversion repository root URL as an IRevRepository and derives a display caption and a
 * project name from the URL's text. Equality and hashing depend only on the root URL.
 */
using System;

namespace Zenranix.Modeler.VersionControl
{
	public class RevSvnRepository : IRevRepository
	{
		public RevSvnRepository(Uri repositoryRootUrl)
		{
			RepositoryRootUrl = repositoryRootUrl;
		}

		public Uri RepositoryRootUrl { get; private set; }

		public string RootUrl
		{
			get { return RepositoryRootUrl.ToString(); }
		}

		public string Caption
		{
			get { return "Subversion project located at '" + RootUrl + "'"; }
		}

		public string ProjectName
		{
			get
			{
				// Empty segments are dropped so a trailing slash is ignored; for example,
				// ".../svn/Shop/" yields "Shop".
				string[] parts = RootUrl.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				return parts[parts.Length - 1];
			}
		}

		public bool Equals(RevSvnRepository other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Equals(other.RepositoryRootUrl, this.RepositoryRootUrl);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Uses an exact type check, so an instance of a subclass never equals this one.
			if (obj.GetType() != typeof(RevSvnRepository)) return false;
			return Equals((RevSvnRepository)obj);
		}

		public override int GetHashCode()
		{
			return this.RepositoryRootUrl.GetHashCode();
		}
	}
}
