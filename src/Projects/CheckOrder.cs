/*
 * Values for IProjectCheck.CheckOrder that place a check before or after usage checks.
 */
namespace Zenranix.Modeler.Projects
{
    public enum CheckOrder
    {
        BeforeCheckUsages,

        AfterCheckUsages,
    }
}
