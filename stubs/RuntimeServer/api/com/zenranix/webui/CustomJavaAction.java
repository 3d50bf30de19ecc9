// Stand-in for the runtime's public Java API (see com/zenranix/core/Core.java): the base class of the generated Java
// actions and data sets; the runtime runs executeAction in the action's context and sends the feedback it gathered
// (objects and entities to refresh) to the client.
package com.zenranix.webui;

import com.zenranix.systemwideinterfaces.core.IContext;
import com.zenranix.systemwideinterfaces.core.IZenranixIdentifier;

import java.util.ArrayList;
import java.util.List;

public abstract class CustomJavaAction<R> {
    private final IContext context;
    private final List<Object> feedback = new ArrayList<>();

    protected CustomJavaAction(IContext context) {
        this.context = context;
    }

    public abstract R executeAction() throws Exception;

    public IContext getContext() {
        return context;
    }

    protected void addRefreshClass(String entityName) {
        feedback.add(entityName);
    }

    protected void addRefreshObjectFeedback(IZenranixIdentifier id) {
        feedback.add(id);
    }
}
