/*
 * Identifies a user role by name; it can be built from stored text and resolved against the
 * project that owns a context object.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Result = Zenranix.Modeler.Utility.Result;

namespace Zenranix.Modeler.Security
{
	[UIName("User role")]
	public class UserRoleIdentifier : Identifier<UserRole>
	{
		public UserRoleIdentifier(string userRoleName) : base(userRoleName)
		{
		}

		[FromStorage]
		public static new UserRoleIdentifier /*!!*/ FromString(string /*!!*/ text)
		{
			return FromString<UserRoleIdentifier>(text);
		}

		public override Result<INamedObject> ResolveUntypedUncached(IHasContext context)
		{
			// Without an owning project it fails with a message; otherwise VerifySingle checks the
			// roles found under this name.
			var project = context.GetProject();
			if (project == null)
			{
				return Result.Failure<INamedObject>("context object is not contained by a project");
			}

			var dbUserRols = project.Security.UserRolesByName(Name);
			return VerifySingle<INamedObject>(dbUserRols);
		}
	}
}
