/*
 * Helpers for filling a TaskRegistry. AddGotoEntity registers a "Go to entity" action that opens
 * the document containing the resolved entity.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Application = System.Windows.Forms.Application;
using DataType = Zenranix.Modeler.Common.DataType;
using Description = Zenranix.Modeler.Utility.Description;
using ImageRegistry = Zenranix.Modeler.Utility.ImageRegistry;
using Result = Zenranix.Modeler.Utility.Result;

namespace Zenranix.Modeler.Common.Tasks
{
	public static class TaskUtil
	{
		public const string DATA_SOURCE_CATEGORY = "Data source";
		
		public static void AddGotoEntity(TaskRegistry registry, Identifier<IEntity> entityIdentifier, IHasContext context)
		{
			// ApplyResolve tolerates a null identifier and returns null. In that case the action
			// is still registered, but as a failure carrying the message "No valid entity
			// selected".
			IEntity mbEntity = entityIdentifier.ApplyResolve(context);

			string text = "Go to entity";
			// The label carries the identifier's full dotted name, e.g. "Go to entity
			// (MyModule.Customer)".
			if (entityIdentifier != null)
				text += " (" + entityIdentifier + ")";

			Zenranix.Modeler.Utility.Result<Action> result = mbEntity == null
										? Result.Failure<Action>("No valid entity selected")
										: Result.Success<Action>(() => EditEntity(mbEntity));

			registry.RegisterAction(text, result, DATA_SOURCE_CATEGORY, ImageRegistry.Get(typeof(Entity)), Keys.None, false);
		}

		private static void EditEntity(IEntity entity)
		{
			IDocument doc = entity.GetDocument();
			// An entity without a document is ignored and nothing is opened.
			if (doc != null)
			{
				DocumentUtil.Edit(doc, entity, false);
			}
		}
	}
}
