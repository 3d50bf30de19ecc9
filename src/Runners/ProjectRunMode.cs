/*
 * The two project run modes are Locally and Sandbox.
 */
namespace Zenranix.Modeler.Runners
{
    public enum ProjectRunMode
    {
        Locally,

        Sandbox,
    }
}
