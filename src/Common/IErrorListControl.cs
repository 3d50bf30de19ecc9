/*
 * Controls an error list: steps to the next or previous error, shuts down, offers two HasErrors
 * checks and returns the latest Problems.
 */
namespace Zenranix.Modeler.Common
{
	public interface IErrorListControl
	{
		void NextError();
		void PreviousError();
		void Shutdown();
		bool HasErrorsBackground();
		bool HasErrors();
		Problems GetLatestProblems();
	}
}
