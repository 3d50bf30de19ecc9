// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the context (session, user,
// transaction) that every call runs in.
package com.zenranix.systemwideinterfaces.core;

public interface IContext {
}
