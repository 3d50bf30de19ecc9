// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the application's configuration,
// which holds the values of the model's constants.
package com.zenranix.systemwideinterfaces.core;

public interface IConfiguration {
    Object getConstantValue(String constantName);
}
