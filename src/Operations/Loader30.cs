/*
 * Loads a project from a database file and turns every outcome into a LoadResult instead of an
 * exception. DoLoad opens the file without a transaction and loads the Project. A null result
 * becomes Cancelled, and a loaded project becomes Success carrying the conversion flag. Any
 * exception becomes Error carrying the exception text. Reader problems are shown to the user only
 * on the success path.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using System;
using System.Collections.Generic;


namespace Zenranix.Modeler.Operations
{
    static class Loader30
    {
        public static LoadResult DoLoad(IProgressInfo info, string filePath)
        {
            try
            {
                return Database.Do(filePath, false, database =>
                {
                    // Database logging is on only when experimental features and the
                    // ShowDatabaseLogs setting are both enabled.
                    database.Log.Enabled = ModelerGui.Instance.IncludeExperimentalFeatures && ModelerGui.Instance.Settings.ShowDatabaseLogs;

                    bool conversionNeeded;
                    var project = database.Load<Project>(info, new Dictionary<Guid, IStorageUnit>(), out conversionNeeded, true);
                    if (project == null)
                        return new LoadResult(LoadResultStatus.Cancelled, null, false, "");

                    // Reached only after a project has loaded, so a cancelled load never shows the
                    // log.
                    ShowDatabaseLogBook(database.Log.ToString());

                    return new LoadResult(LoadResultStatus.Success, project, conversionNeeded, "");
                });
            }
            catch (Exception exc)
            {
                // ToString includes the exception type and stack trace, not just the message.
                return new LoadResult(LoadResultStatus.Error, null, false, exc.ToString());
            }
        }

        private static void ShowDatabaseLogBook(string logBook)
        {
            if(logBook != "") // if all went well, no logbook is written by the reader
            {
                Dialogs.Info("There were problems while reading the database. The most likely reason " + 
                    "for this is that the database has been created with a different version of the Modeler.", 
                    logBook);
            }
        }

    }

    /// <summary>
    /// Immutable once constructed, since every property has a private setter set only here;
    /// non-error results carry an empty ErrorMessage.
    /// </summary>
    class LoadResult
    {
        public LoadResult(LoadResultStatus status, IProject project, bool conversionNeeded, string errorMessage)
        {
            Status = status;
            Project = project;
            ConversionNeeded = conversionNeeded;
            ErrorMessage = errorMessage;
        }

        public LoadResultStatus Status { get; private set; }
        public IProject Project { get; private set; }
        public bool ConversionNeeded { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
