// Stand-in for the runtime's public Java API (runtime/bundles/runtime-api.jar): the entry point that the Java code the
// Modeler generates (proxies, Java actions, data sets) calls, with the members that code calls. It is for compiling
// a deployment: the runtime stand-in runs no application, so every call says so.
package com.zenranix.core;

import com.zenranix.systemwideinterfaces.core.IConfiguration;
import com.zenranix.systemwideinterfaces.core.IContext;
import com.zenranix.systemwideinterfaces.core.IUser;
import com.zenranix.systemwideinterfaces.core.IZenranixIdentifier;
import com.zenranix.systemwideinterfaces.core.IZenranixObject;

import java.util.List;
import java.util.Map;

public final class Core {
    private Core() {
    }

    private static UnsupportedOperationException noApplication() {
        return new UnsupportedOperationException("The runtime stand-in runs no application.");
    }

    public static IZenranixObject instantiate(IContext context, String entityName) {
        throw noApplication();
    }

    public static IZenranixObject create(IContext context, String entityName) throws CoreException {
        throw noApplication();
    }

    public static boolean isSubClassOf(String superEntityName, String entityName) {
        throw noApplication();
    }

    public static IZenranixObject retrieveId(IContext context, IZenranixIdentifier id) throws CoreException {
        throw noApplication();
    }

    public static List<IZenranixObject> retrieveIdList(IContext context, List<IZenranixIdentifier> ids) throws CoreException {
        throw noApplication();
    }

    public static List<IZenranixObject> retrieveXPathQuery(IContext context, String xpathQuery) throws CoreException {
        throw noApplication();
    }

    public static void commit(IContext context, IZenranixObject object) throws CoreException {
        throw noApplication();
    }

    public static void delete(IContext context, IZenranixObject object) {
        throw noApplication();
    }

    public static <R> R execute(IContext context, String microflowName, Map<String, Object> params) throws CoreException {
        throw noApplication();
    }

    public static IConfiguration getConfiguration() {
        throw noApplication();
    }

    public static IUser getUser(IContext context, String userName) throws CoreException {
        throw noApplication();
    }

    public static boolean authenticate(IContext context, IUser user, String password) throws CoreException {
        throw noApplication();
    }

    public static Boolean activateLicense(IZenranixObject licenseInformation) throws CoreException {
        throw noApplication();
    }

    public static void resetLicense(IZenranixObject licenseInformation) throws CoreException {
        throw noApplication();
    }
}
