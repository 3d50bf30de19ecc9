/*
 * Keeps files on disk in step with a model object that is moved, deleted or restored. The move
 * call gets the old and new module and name, and returns a bool.
 */
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Common
{
	public interface IFileSystemResource
	{
		bool UpdateFileSystemForMove(ActionMode mode, IModule oldContainer, string oldName, IModule newContainer, string newName);
		void UpdateFileSystemForDelete();
		void UpdateFileSystemForRestore();
	}
}
