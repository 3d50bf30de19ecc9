/*
 * Builds the properties form for an entity event and binds each control straight to the event's
 * fields through getter and setter lambdas. The microflow picker only offers microflows whose
 * parameters and return type fit the event's current moment, type and pass-object setting. When
 * the owning entity is not editable, the controls are read-only and the form offers only a Close
 * button. Before commit, After-moment events have RaiseErrorOnFalse set to true.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.DomainModels.GUI
{
	internal class EntityEventForm : FormObject
	{
		private readonly EntityEvent entityEvent;

		public EntityEventForm(EntityEvent entityEvent)
		{
			this.entityEvent = entityEvent;
		}

		/// <summary>
		/// An entity that cannot be edited gets a single Close cancel button in place of the base
		/// buttons.
		/// </summary>
		public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
		{
			if(entityEvent.Container.Editable) 
				return base.GetButtons(config);
			else
				return ObjectUtil.Singleton(new CancelButton("Close", true, false));
		}

		public override void CollectControls(FormSpec form)
		{
			var whenGroup = form.AddGroupBox("When");
			whenGroup.AddRadioButtonsEnum<ActionMoment>("Moment")
				.Get(() => entityEvent.Moment)
				.Set(v => entityEvent.Moment = v);
			whenGroup.AddRadioButtonsEnum<EventType>("Event")
				.Get(() => entityEvent.Type)
				.Set(v => entityEvent.Type = v);

			var whatGroup = form.AddGroupBox("What");
			whatGroup.AddRadioButtonsBool("Pass event object", "Yes", "No")
				.Get(() => entityEvent.PassEventObject)
				.Set(v => entityEvent.PassEventObject = v)
				.DefaultValue(true);
			whatGroup.AddIdentifierSelector(entityEvent, "Microflow", SelectMicroflow)
				.Get(() => entityEvent.MicroflowId)
				.Set(v => entityEvent.MicroflowId = v)
				.Validate(ValidateMicroflow);
			// The checkbox is added only if the moment is Before at the time the controls are
			// collected.
			if(entityEvent.Moment == ActionMoment.Before)
				whatGroup.AddCheckBox("Raise an error when the microflow returns false.")
					.Get(() => entityEvent.RaiseErrorOnFalse)
					.Set(v => entityEvent.RaiseErrorOnFalse = v);
	
			whenGroup.SetChildrenEditable(entityEvent.Container.Editable);
			whatGroup.SetChildrenEditable(entityEvent.Container.Editable);
		}

		private Validation ValidateMicroflow()
		{
			if(entityEvent.MicroflowId == null)
				return new Validation(ValidationType.Error, "Please select a microflow.");
			return null;
		}

		private Option<IMicroflow> SelectMicroflow(IMicroflow microflow)
		{
			var arguments = GetParameters();
			var returnType = GetReturnType();
			return CommonSelectors.SelectMicroflow(entityEvent, microflow, arguments, returnType, ModuleCategory.SystemAndUser);
		}

		/// <summary>
		/// A Before event's microflow must return Boolean, which is the value RaiseErrorOnFalse
		/// acts on; any other moment expects Void.
		/// </summary>
		private DataType GetReturnType()
		{
			if(entityEvent.Moment == ActionMoment.Before)
				return DataType.Boolean;
			return DataType.Void;
		}
		
		private IEnumerable<NameAndType> GetParameters()
		{
			return GetEntityEventMicroflowArguments(entityEvent);
		}

		/// <summary>
		/// Example: with PassEventObject true and moment After on entity Order, this yields one
		/// parameter named Order of Order's object type. Before plus Delete, or PassEventObject
		/// false, yields an empty list.
		/// </summary>
		public static IEnumerable<NameAndType> GetEntityEventMicroflowArguments(EntityEvent entityEvent)
		{
			var entity = entityEvent.Container;
			if(!entityEvent.PassEventObject ||
			   (entityEvent.Moment == ActionMoment.Before && entityEvent.Type == EventType.Delete))
				return new List<NameAndType>();
			return ListUtil.New(new NameAndType(entity.Name, DataType.Object(entity)));
		}

		public override bool BeforeCommit()
		{
			if (entityEvent.Moment == ActionMoment.After)
			{
				// We always want to raise an error on false for 'after' events
				entityEvent.RaiseErrorOnFalse = true;
			}

			return base.BeforeCommit();
		}

	}

}
