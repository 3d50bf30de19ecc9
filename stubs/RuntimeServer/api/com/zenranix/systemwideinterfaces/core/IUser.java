// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): a user of the application.
package com.zenranix.systemwideinterfaces.core;

public interface IUser {
}
