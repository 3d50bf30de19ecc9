// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the result of a Java data set, made
// with its columns (name to value class) in order.
package com.zenranix.webui.reporting;

import java.util.LinkedHashMap;

public class DataSetResult implements IDataSetResult {
    private final LinkedHashMap<String, Object> columns;

    public DataSetResult(LinkedHashMap<String, Object> columns) {
        this.columns = columns;
    }
}
