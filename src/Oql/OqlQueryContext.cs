/*
 * A query context that adds a table of named data-set parameters to an outer context. Project
 * lookups are delegated to the outer context. Variable expressions resolve their types through
 * FindParameter during post-processing.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Oql
{
    public class OqlQueryContext : IHasContext
    {
	    private readonly IHasContext context;
	    private readonly Dictionary<String, DataSetParameter> parameters;

        public OqlQueryContext(IHasContext context)
        {
	        this.context = context;
	        this.parameters = new Dictionary<string, DataSetParameter>();
        }

	    public OqlQueryContext(IHasContext context, IEnumerable<DataSetParameter> parameters)
		    : this(context)
	    {
		    if (parameters != null)
		    {
		        foreach (DataSetParameter parameter in parameters)
		        {
		            AddParameter(parameter);
		        }
		    }
	    }

	    private void AddParameter(DataSetParameter parameter)
	    {
		    if (this.parameters.ContainsKey(parameter.Name))
			{
				// A duplicated name is stored as null, so FindParameter treats it as unknown. A
				// third occurrence keeps it null, and GetParameters then yields a null entry for
				// that name.
				this.parameters[parameter.Name] = null;
			}
		    else
		    {
				this.parameters.Add(parameter.Name, parameter);
		    }
	    }

	    public DataSetParameter FindParameter(String name)
	    {
			DataSetParameter parameter;
		    // TryGetValue leaves parameter null when the name is missing, so unknown and
		    // duplicated names both return null.
		    parameters.TryGetValue(name, out parameter);
		    return parameter;
	    }

	    public IEnumerable<DataSetParameter> GetParameters()
        {
		    return parameters.Values;
        }

	    public IProject GetProject()
	    {
		    return context.GetProject();
	    }
    }
}
