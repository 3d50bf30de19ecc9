/*
 * Declares the contract for producing the application's main window on demand.
 */
namespace Zenranix.Modeler.WindowsGui
{
  internal interface IMainFormFactory
  {
    IMainForm CreateMainForm();
  }
}
