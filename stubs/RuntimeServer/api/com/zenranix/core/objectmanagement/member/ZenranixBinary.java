// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): a binary member of an object, whose
// contents the generated proxies read and write as streams.
package com.zenranix.core.objectmanagement.member;

import com.zenranix.systemwideinterfaces.core.IContext;

import java.io.InputStream;
import java.io.OutputStream;

public interface ZenranixBinary {
    void retrieveValue(IContext context, OutputStream outputStream);

    void storeValue(IContext context, InputStream inputStream, long length);
}
