/*
 * Pairs a pause event from the server with the matching microflow and microflow object from the
 * model, and produces the image and names shown for it. Each name method gives Apply a function
 * over the model element along with the corresponding name carried in the event.
 */
using System.Drawing;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  public class PausedMicroflow
  {
    public PausedMicroflow(DebugEvent debugEvent, MicroflowBase microflow, MicroFlowObject microflowObject)
    {
      DebugEvent = debugEvent;
      Microflow = microflow;
      MicroflowObject = microflowObject;
    }

    public DebugEvent DebugEvent { get; private set; }
    public MicroflowBase Microflow { get; private set; }
    public MicroFlowObject MicroflowObject { get; private set; }

    public Image GetMicroflowImage()
    {
      return ImageRegistry.Get(Microflow);
    }

    public string GetMicroflowName()
    {
      return Microflow.Apply(mf => mf.Identifier.ToString(), DebugEvent.MicroflowName);
    }

    public string GetMicroflowObjectName()
    {
      return MicroflowObject.Apply(obj => Description.TypeAndName(obj, false, true), DebugEvent.MicroflowObjectName);
    }
  }
}
