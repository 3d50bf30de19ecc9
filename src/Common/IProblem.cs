/*
 * Fluent contract for one reported problem. Every method returns an IProblem, so a caller can
 * chain locations, property targets, tasks and a details text onto the value that
 * IProblems.AddError returns.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common.Tasks;

namespace Zenranix.Modeler.Common
{
	public interface IProblem
	{
		IProblem At(IDocumentObject obj);
		IProblem At(Location location);
        IProblem At(IDocumentObject obj, string locationDetails);
		IProblem AtProperty(IDocumentObject obj, string propertyName);
        IProblem AtLocations<TLocation>(IEnumerable<TLocation> locations) where TLocation : Location;
        IProblem AtMany<TObj>(IEnumerable<TObj> objs) where TObj : IDocumentObject;
		IProblem AddTasks(System.Action<TaskRegistry> action);
        IProblem Details(string detailsText);
	}
}
