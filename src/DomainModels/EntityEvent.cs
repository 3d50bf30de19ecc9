/*
 * Models an event handler on an entity: which event type and moment trigger it, which microflow
 * runs, whether a false result raises an error, and whether the event object is passed. Each
 * setting is kept in an UndoAware field, and most setters go through UndoManager.PropDo so edits
 * join the undo history. Check first requires a microflow. It then compares the microflow's
 * signature with the arguments the entity event form expects, and for commit events scans the
 * microflow for change actions that commit the same entity. Convert adjusts the error-on-false
 * flag when that flag was never assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[FocusObject, UINameAttribute("Event handler"), ModelClass("DomainModels", "EntityEvent")]
	public class EntityEvent : DocumentObject<IEntity>, IHasCheck
	{
		private readonly UndoAware<EventType> _eventType;
		private readonly UndoAware<ActionMoment> _moment;
		private readonly UndoAware<MicroflowIdentifier> _microflowId;
		private readonly UndoAware<bool> _raiseErrorOnFalse;
		private readonly UndoAware<bool> _passEventObject;
		
		public const bool DEFAULT_RAISE_ERROR_ON_FALSE = true;
		public const bool DEFAULT_PASS_EVENT_OBJECT = true;
		private static readonly Bitmap quickFixIcon = Resources.QuickFix;
		
		public EntityEvent(IEntity container, EventType eventType, ActionMoment moment, MicroflowIdentifier microFlowId)
			: base(container)
		{
			_eventType = new UndoAware<EventType>(this, eventType);
			_moment = new UndoAware<ActionMoment>(this, moment);
			_microflowId = new UndoAware<MicroflowIdentifier>(this, microFlowId);
			_raiseErrorOnFalse = new UndoAware<bool>(this, DEFAULT_RAISE_ERROR_ON_FALSE);
			_passEventObject= new UndoAware<bool>(this, DEFAULT_PASS_EVENT_OBJECT);
		}

		/// <summary>
		/// Supplies defaults of a Commit event, the After moment and no microflow, with both flags
		/// at their constant defaults.
		/// </summary>
		[UsedImplicitly]
		private EntityEvent(IEntity container) : 
			this(container, EventType.Commit, ActionMoment.After, null)
		{}

		[ModelProperty(Name = "Moment", RetentionType = RetentionType.Always)]
		public ActionMoment Moment
		{
			get { return _moment.Value; }
			set { UndoManager.PropDo(this, "moment", () => _moment.Value = value); }
		}

		[ModelProperty(Name = "Type", RetentionType = RetentionType.Always)]
		public EventType Type
		{
			get { return _eventType.Value; }
			set { UndoManager.PropDo(this, "type", () => _eventType.Value = value); }
		}

		[ModelProperty(Name = "Microflow", RetentionType = RetentionType.Always)]
		public MicroflowIdentifier MicroflowId
		{
			get { return _microflowId.Value; }
			set { UndoManager.PropDo(this, "microflow", () => _microflowId.Value = value); }
		}
		
		[ModelProperty(Name = "RaiseErrorOnFalse", RetentionType = RetentionType.Always)]
		public bool RaiseErrorOnFalse
		{
			get { return _raiseErrorOnFalse.Value; }
			set { 
				UndoManager.PropDo(this, "moment", () => _raiseErrorOnFalse.Value = value); 
				// Records that the flag was explicitly assigned; Convert reads this to decide
				// whether to override it.
				raiseErrorOnFalseSet = true;
			} 
		}

		[ModelProperty(Name = "SendInputParameter", RetentionType = RetentionType.Always)]
		public bool PassEventObject
		{
			get { return _passEventObject.Value; }
			set { _passEventObject.Value = value; }
		}
		
		[UIContainer]
		public IEntity UIContainer
		{
			get { return Container; }
		}

		public IMicroflow Microflow
		{
			// Resolves the stored identifier on each read, since the handler keeps only the
			// identifier.
			get { return IdentifierUtil.Resolve(MicroflowId, this); }
			// Stores the microflow's Identifier, with null as the fallback given to
			// ObjectUtil.Apply.
			set { MicroflowId = ObjectUtil.Apply(value, v => v.Identifier, null); }
		}

		private bool raiseErrorOnFalseSet;

		protected override bool Convert()
		{
			// If the flag was never assigned through RaiseErrorOnFalse on this instance, the
			// constructor default of true is replaced by false. That assignment goes through the
			// setter and sets the flag, so a second Convert leaves the value alone.
			if (!raiseErrorOnFalseSet)
			{
				RaiseErrorOnFalse = false;
			}
			
			return base.Convert();
		}

		internal void CollectUsages(Usages usages)
		{
			// Registers the microflow identifier as a usage of this handler; it can be null, since
			// the private constructor passes null.
			usages.AddUsage(this, MicroflowId);
		}

		public void Check(Problems problems)
		{
			// Without a microflow nothing else can be checked, so one error is reported and the
			// signature and loop checks are skipped.
			if (MicroflowId == null)
			{
				problems.AddError("No microflow specified.").At(this);
				return;
			}

			var microflow = IdentifierUtil.Resolve(MicroflowId, this);
			// The expected parameter types come from the entity event form's argument list for
			// this handler, keeping only each argument's type.
			var expectedTypes = GUI.EntityEventForm.GetEntityEventMicroflowArguments(this).Select(nt => nt.Type).ToList();

			CheckMicroflowSignature(problems, microflow, expectedTypes);
			CheckForEndlessCommitLoops(problems, microflow);
		}

		private void CheckMicroflowSignature(Problems problems, IMicroflow microflow, List<DataType> expectedTypes)
		{
			DataType returnType = DataType.Unknown;
			// Before handlers must return a Boolean; for other moments DataType.Unknown is passed
			// as the return type.
			if (this.Moment == ActionMoment.Before)
			{
				returnType = DataType.Boolean;
			}
			var result = MicroflowUtil.CheckSignature(microflow, expectedTypes, returnType);
			if (result.Failed)
			{
				// The error is attached to the Microflow property and to the microflow, with a
				// quick fix that toggles PassEventObject. The label describes the toggle from the
				// current state: when PassEventObject is true it reads "Do not pass event object".
				problems.AddError(result).AtProperty(this, "Microflow").At(microflow).AddTasks(registry =>
				{
					Result<Action> resultPassEventObject = Result.Success<Action>(() =>
					{
						UndoManager.PropDo(this, "pass event object", () => this.PassEventObject = !this.PassEventObject);
					});

					registry.RegisterAction(
						this.PassEventObject ? "Do not pass event object" : "Pass event object", 
						resultPassEventObject, 
						"", 
						quickFixIcon, 
						Keys.None, 
						false);
				});
			}
		}

		private void CheckForEndlessCommitLoops(Problems problems, IMicroflow microflow)
		{
			var microflowBase = microflow as MicroflowBase;
			// The scan needs a MicroflowBase to walk its objects and applies only to commit
			// handlers; an unresolved microflow also yields null here and ends the check.
			if (microflowBase == null || Type != EventType.Commit)
			{
				return; 
			}

			Action<Microflow> callSubmicroflow = m =>
			{ 
			};
			// Keeps only activities whose action is a change action with Commit set to Yes and
			// whose changed variable has an entity type.
			Action<MicroFlowObject> processMicroFlowObject = obj =>
			{
				if (!(obj is ActionActivity))
				{
					return;
				}

				var action = (ActionActivity)obj;
				var actAction = action.Action as ChangeAction;
				if (actAction == null || actAction.Commit != CommitEnum.Yes)
				{
					return;
				}

				var changeVariable = actAction.GetChangeVariable();
				if (changeVariable == null || changeVariable.DataType.EntityId == null)
				{
					return;
				}

				// get the changevariables real entity
				var changeVariableEnity = changeVariable.DataType.Entity;

				// Warns when IsSpecializationOf reports the committed variable's entity as a
				// specialization of the entity owning this handler; the warning is attached to
				// both the activity and this handler.
				if (changeVariableEnity != null && changeVariableEnity.IsSpecializationOf(this.Container))
					problems.AddWarning("Committing entity '{0}' could result in an infinite loop, because this microflow is executed as commit event handler of the same entity.", this.Container.Identifier)
						.At(action).At(this);
			};

			// Visits the microflow's objects, applying the commit check to each.
			microflowBase.ForeachObjectDo(callSubmicroflow, processMicroFlowObject);
		}
	}
}
