// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): a range parameter of a Java data set.
package com.zenranix.webui.reporting;

public interface IDataSetParameter<T> {
}
