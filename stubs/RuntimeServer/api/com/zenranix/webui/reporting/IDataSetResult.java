// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the rows that a Java data set returns.
package com.zenranix.webui.reporting;

public interface IDataSetResult {
}
