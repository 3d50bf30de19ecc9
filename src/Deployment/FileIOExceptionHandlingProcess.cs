/*
 * Wraps another process so that each added step turns disk errors into an error dialog and a
 * cancelled step instead of an exception. Any other exception still propagates out of the step.
 */
using System;
using System.IO;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
	internal class FileIOExceptionHandlingProcess : ProcessWrapper
	{
		public FileIOExceptionHandlingProcess( IProcess process ) : base( process )
		{  
		}
		
		public override void AddStep( String title, bool reportsProgress, Action<IProgressInfo> action )
		{
			Process.AddStep(title, reportsProgress, info =>
			{
				// Cancelled is set only on IOException or UnauthorizedAccessException, after the
				// error dialog has been shown.
				if (!CatchDiskException(() => action(info)))
				{
					info.Cancelled = true;
				}
			});
		}
		
		private static bool CatchDiskException(Action action)
	    {
	        try
	        {
                action();
	        }
	        catch (IOException iex)
	        {
	            FileError(iex);
	            return false;
	        }
	        catch (UnauthorizedAccessException uex)
	        {
	            FileError(uex);
	            return false;
	        }
	        return true;
	    }
	
		private static void FileError( Exception e)
	    {
			Dialogs.Error ("An error occurred while deploying." + Environment.NewLine + e.Message);
	    }
	}
}
