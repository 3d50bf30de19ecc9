/*
 * Sign-in outcomes: signed out, signed in directly or through a proxy, wrong password, or
 * connection failure.
 */
namespace Zenranix.Modeler.MxIDIntegration
{
	public enum AuthorizationResult
	{
		SignedOut,
		SignedIn,
		SignedInWithProxy,
		PasswordWrong,
		ConnectionFailure
	}
}
