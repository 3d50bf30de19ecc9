// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the identity of an object.
package com.zenranix.systemwideinterfaces.core;

public interface IZenranixIdentifier {
    long toLong();
}
