// Zenranix.Modeler.Utility.IO: imported by files (MicroFlows/ICanThrowError.cs,
// MicroFlows/Actions/List/AggregateActions/AggregateFunctionEnum.cs) that use none of its types;
// declared here so that their using directives resolve.
namespace Zenranix.Modeler.Utility.IO
{
}
