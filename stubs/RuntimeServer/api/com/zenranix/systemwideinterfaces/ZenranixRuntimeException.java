// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the unchecked exception that
// generated Java actions throw until they are implemented.
package com.zenranix.systemwideinterfaces;

public class ZenranixRuntimeException extends RuntimeException {
    public ZenranixRuntimeException(String message) {
        super(message);
    }
}
