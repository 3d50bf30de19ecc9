/*
 * Defines a list range whose limit and offset are integer microflow expressions. Each operation
 * handles the limit, then the offset, skipping whichever is null. The container's UseOffset
 * decides whether the offset editor is shown and whether an offset alone is enough to pass Check.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Collections.Generic;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits
{
  [ModelClass("Microflows", "CustomRange")]
  internal class CustomRange : Range, IPostprocess
  {
    readonly UndoAware<MicroFlowExpression> _limitExpression;
    readonly UndoAware<MicroFlowExpression> _offsetExpression;

    public CustomRange(IRangeContainer container)
      : base(container)
    {
      _limitExpression = new UndoAware<MicroFlowExpression>(this);
      _offsetExpression = new UndoAware<MicroFlowExpression>(this);
    }

    [ModelProperty("LimitExpression")]
    public MicroFlowExpression LimitExpression
    {
      get => this._limitExpression.Value;
      set => this._limitExpression.Value = value;
    }

    [ModelProperty("OffsetExpression")]
    public MicroFlowExpression OffsetExpression
    {
      get => this._offsetExpression.Value;
      set => this._offsetExpression.Value = value;
    }

    public override bool IsList => true;

    private MicroFlowExpressionContext GetMicroflowExpressionContext()
    {
      // Expected type Integer, so both expressions are checked against an integer result, using
      // the container's scope variables.
      return new MicroFlowExpressionContext(this, true, Container.ScopeVariables, DataType.Integer);
    }

    public void Postprocess()
    {
      if (LimitExpression != null)
        LimitExpression.PostProcess(GetMicroflowExpressionContext());

      if (OffsetExpression != null)
        OffsetExpression.PostProcess(GetMicroflowExpressionContext());
    }

    public override void CollectUsages(Usages usages)
    {
      if (LimitExpression != null)
        LimitExpression.CollectUsages(this, usages);

      if (OffsetExpression != null)
        OffsetExpression.CollectUsages(this, usages);
    }

    public override void Check(Problems problems)
    {
      // With offset support, at least one of limit and offset is required; without it, a limit is
      // required. Example: offset only while UseOffset is false reports "No limit specified." and
      // still checks the offset.
      if (Container.UseOffset)
      {
        if (LimitExpression == null && OffsetExpression == null)
        {
          problems.AddError("Limit and offset are not specified. Either limit or offset or both must be specified.")
            .At(this);
        }
      }
      else if (LimitExpression == null)
      {
        problems.AddError("No limit specified.")
        .At(this);
      }

      if (LimitExpression != null)
        LimitExpression.Check(this, problems, LIMIT_TEXT);

      if (OffsetExpression != null)
        OffsetExpression.Check(this, problems, OFFSET_TEXT);
    }

    public override void CollectRangeControls(IGroup grp, Pointer<Range> rangePtr, bool editable)
    {
      // Shared range controls come first, then the limit editor, then the offset editor when the
      // container supports offsets.
      base.CollectRangeControls(grp, rangePtr, editable);

      grp.AddExpressionEditor(LIMIT_TEXT, PointerUtil.New(() => LimitExpression, v => LimitExpression = v), GetMicroflowExpressionContext).Editable(editable);

      // When hidden, an existing OffsetExpression is still checked, renamed and reported in
      // usages.
      if (Container.UseOffset)
        grp.AddExpressionEditor(OFFSET_TEXT, PointerUtil.New(() => OffsetExpression, v => OffsetExpression = v), GetMicroflowExpressionContext).Editable(editable);
    }

    public override IEnumerable<string> GetUsedVariables()
    {
      var result = new List<string>();

      if (LimitExpression != null)
        result.AddRange(LimitExpression.GetReferredVariables());

      if (OffsetExpression != null)
        result.AddRange(OffsetExpression.GetReferredVariables());

      return result;
    }

    public override void RenameVariable(string oldName, string newName)
    {
      if (LimitExpression != null)
        LimitExpression = LimitExpression.RenameVariable(oldName, newName);

      if (OffsetExpression != null)
        OffsetExpression = OffsetExpression.RenameVariable(oldName, newName);
    }

  }
}
