/*
 * Mouse interaction states: idle, dragging entities or connect points, drawing.
 */
namespace Zenranix.Modeler.DomainModels
{
 internal enum MouseStateEnum
 {
  Nothing,
  DragEntity,
  DrawAssociation,
  DragParentConnectPoint,
  DragChildConnectPoint,
  DrawEntity
 }
}
