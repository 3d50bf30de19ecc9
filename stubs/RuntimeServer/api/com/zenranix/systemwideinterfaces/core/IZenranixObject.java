// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): an object of an entity, which the
// generated proxies wrap; members are read and written by name.
package com.zenranix.systemwideinterfaces.core;

public interface IZenranixObject {
    enum ObjectState {
        INSTANTIATED,
        NORMAL
    }

    String getType();

    IZenranixIdentifier getId();

    ObjectState getState();

    <T> T getValue(IContext context, String memberName);

    void setValue(IContext context, String memberName, Object value);

    Object getMember(IContext context, String memberName);
}
