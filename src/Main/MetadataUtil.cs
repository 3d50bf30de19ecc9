/*
 * Reads a project file's metadata and turns storage failures into failed results with user-facing
 * messages.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
		public static class MetadataUtil
		{
				public static Result<Metadata> RetrieveMetadata(string projectFilePath)
				{
						Metadata metadata = null;
						try
						{
								// The callback stores the metadata in the local, which is returned
								// as the success value after Database.Do completes.
								Database.Do(
										projectFilePath,
										false,
										db => metadata = db.RetrieveMetadata()
										);
						}
						catch (StorageException e)
						{
							if (e is StorageFormatException)
							{
								return Result.Failure<Metadata>("Unable to open '" + projectFilePath + "'. It does not appear to be a Modeler project file.");
							}
							if (e is StorageMetadataException)
							{
								return Result.Failure<Metadata>("The file you're trying to open does not look like a Modeler project file. It lacks the essential table _MetaData or the table is of the wrong format.");
							}
							// Any other storage failure gets a generic message with the exception
							// attached; exceptions outside StorageException are not caught here.
							return Result.Failure<Metadata>("An error occurred while trying to open '" + projectFilePath + "'.").WithException(e);
						}
						return Result.Success(metadata);
				}
		}
}
