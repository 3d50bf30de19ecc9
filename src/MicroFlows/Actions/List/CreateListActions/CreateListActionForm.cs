/*
 * Dialog for CreateListAction, with an entity selector in the action group and the shared
 * output-variable part for the result name. The output part reads and writes the action's
 * VariableName through a pointer. Picking an entity proposes a name derived from it. OK is refused
 * until an entity is chosen and the output part accepts its name.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.CreateListActions
{
  public class CreateListActionForm : MicroflowActionForm<CreateListAction>
  {
    private readonly OutputVariableFormPart outputVariableFormPart;

    public CreateListActionForm(CreateListAction action)
      : base(action)
    {
      MicroflowBase containingMicroflow = action.GetMicroflow();
      // The pointer routes writes through the VariableName setter, so renames from the form stay
      // undoable.
      outputVariableFormPart = new OutputVariableFormPart(containingMicroflow,
                                                          PointerUtil.New(() => action.VariableName, v => action.VariableName = v));
    }

    protected override void CollectActionControls(IGroup form)
    {
      GroupBoxSpec actionGroup = form.AddGroupBox("Action");
      actionGroup.AddIdentifierSelector<EntityIdentifier, IEntity>(Element, "Entity",
                                   (IEntity entity) =>
                                     Common.CommonSelectors.SelectEntity(Element, entity, false))
                       .Get(() => Element.EntityId)
                       .Set(v =>
                            {
                              Element.EntityId = v;
                              // Runs after EntityId is assigned so the suggested name uses the
                              // newly chosen entity.
                              UpdateVariableName();
                            });
    }

    protected override void CollectOutputControls(IGroup outputGroup)
    {
      outputVariableFormPart.CollectControls(outputGroup);
    }

    private void UpdateVariableName()
    {
      if (Element.EntityId != null)
      {
        // Example: entity Customer gives "CustomerList".
        var variableName = string.Format("{0}List", Element.EntityId.Name);
        outputVariableFormPart.UpdateName(variableName);
      }
    }

    public override bool OnOKPressed()
    {
      if (Element.EntityId == null)
      {
        Dialogs.Error("Please select an entity first.");
        return false;
      }
      // The entity check runs first so its message takes precedence; a true result here means an
      // error was shown, and the dialog stays open.
      if (outputVariableFormPart.OnOKPressed().ShowErrorDialog())
      {
        return false;
      }
      return true;
    }
  }
}
