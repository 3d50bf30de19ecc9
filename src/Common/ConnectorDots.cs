/*
 * Flags for connector dots; the implicit values make Both equal Left | Right.
 */
namespace Zenranix.Modeler.Common
{
  [System.Flags]
  public enum ConnectorDots
  {
    None,
    Left,
    Right,
    Both
  }
}
