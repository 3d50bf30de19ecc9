// Stand-in for the runtime's public Java API (see Core.java): the checked exception of the Core calls.
package com.zenranix.core;

public class CoreException extends Exception {
    public CoreException(String message) {
        super(message);
    }
}
