/*
 * Abstract base for actions held by an ActionActivity. It supplies an undoable error-handling
 * setting that defaults to Rollback, variable lookup in the container's scope, side-effect flags
 * and a menu item to open an entity. Subclasses provide editing, usage collection, checks and the
 * caption, which also serves as ToString. Applicable entity event handlers are computed lazily and
 * cached, and the cache is reset at construction and in Postprocess.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.MicroFlows.Actions
{
	[ModelClass("Microflows", "MicroflowAction")]
	public abstract class MicroflowAction : DocumentObject<ActionActivity>, IMicroflowAction, IPostprocess
	{
		private readonly UndoAware<ErrorHandlingType> _errorHandlingType;

		protected MicroflowAction(ActionActivity container) : base(container)
		{
			// UndoAware ties the value to this object's undo handling; a new action starts with
			// Rollback.
			_errorHandlingType = new UndoAware<ErrorHandlingType>(this, ErrorHandlingType.Rollback);

			// This only creates the Lazy wrapper. The virtual ComputeApplicableEventHandlers
			// therefore does not run inside the constructor, before subclass fields are set.
			this.ResetApplicableEventHandlers();
		}

		public abstract void Edit();
		public abstract void CollectUsages(Usages usages);
		public abstract void Check(Problems problems);
		public abstract string GetCaption();

		public virtual Image Image
		{
			get { return ImageRegistry.Get(this); }
		}

		public IList<Variable> ScopeVariables
		{
			get { return Container.ScopeVariables; }
		}

		public DataType GetVariableType(string name)
		{
			// Matches the exact name; an unknown name gives DataType.Unknown rather than null.
			Variable variable = Container.ScopeVariables.Find(v => v.Name == name);
			return variable == null ? DataType.Unknown : variable.DataType;
		}

		public virtual bool HasClientSideEffect
		{
			get { return false; }
		}

		public MicroflowBase GetMicroflow()
		{
			return this.Container == null ? null : this.Container.GetMicroflow();
		}

		// graphics
		internal virtual void Draw(System.Drawing.Graphics graphics, Rectangle rect)
		{ }

		public virtual void Postprocess()
		{
			// Discards the cached handlers, so the next read of ApplicableEventHandlers computes
			// them again.
			this.ResetApplicableEventHandlers();
		}
		private Lazy<IEnumerable<EntityEvent>> applicableEventHandlers;

		/// <summary>
		/// This property ensures that the call to ComputeApplicableEventHandlers is a lot faster because of caching
		/// </summary>
		protected IEnumerable<EntityEvent> ApplicableEventHandlers
		{
			get { return applicableEventHandlers.Value; }
		}

		private void ResetApplicableEventHandlers()
		{
			applicableEventHandlers = new Lazy<IEnumerable<EntityEvent>>(ComputeApplicableEventHandlers);
		}

		/// <summary>
		/// The default is an empty sequence; subclasses override this to supply their own handlers.
		/// </summary>
		protected virtual IEnumerable<EntityEvent> ComputeApplicableEventHandlers()
		{
			return Enumerable.Empty<EntityEvent>();
		}

		public virtual bool ThrowsError
		{
			get { return true; }
		}

		public bool ThrowsCustomError
		{
			get
			{
				// True for both custom variants, with or without rollback; Rollback gives false.
				return this.ErrorHandlingType == ErrorHandlingType.Custom
					   || this.ErrorHandlingType == ErrorHandlingType.CustomWithoutRollBack;
			}
		}

		[ModelProperty("ErrorHandlingType", RetentionType.Required)]
		public ErrorHandlingType ErrorHandlingType
		{
			get { return _errorHandlingType.Value; }
			set
			{
				UndoManager.PropDo(this, "error handling type", () => _errorHandlingType.Value = value);
			}
		}

		public bool? HasSideEffect
		{
			get
			{
				bool? hasRuntimeSideEffect = this.HasRuntimeSideEffect;
				// A client side effect forces true. Otherwise the runtime value passes through
				// unchanged; for example, client false and runtime null gives null.
				return this.HasClientSideEffect ? true : hasRuntimeSideEffect;
			}
		}

		protected virtual bool? HasRuntimeSideEffect
		{
			get { return true; }
		}

		public virtual List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
		{
			// Builds a new list on each call, so callers may modify it. Subclasses can override to
			// narrow the three choices.
			var errorHandlingTypes = new List<ErrorHandlingType>()
										   {ErrorHandlingType.Rollback, ErrorHandlingType.Custom, ErrorHandlingType.CustomWithoutRollBack
										   };
			return errorHandlingTypes;
		}

		public virtual Result Accepts(object obj)
		{
			return Result.Failure("");
		}

		public virtual void Drop(object obj, Point location)
		{ }

		public virtual void CheckSecurity(ISecurityCheckInfo info)
		{ }

		public virtual List<Node> GetConnectorNodes()
		{
			return null;
		}

		internal ToolStripItem GetGoToEntityItem(IEntity entity)
		{
			// The item is disabled for a null entity; otherwise its text names the entity, for
			// example "Go to entity (Customer)".
			var goToEntityMenuItem = new ToolStripMenuItem(
				"Go to entity",
				ImageRegistry.Get(typeof(Entity)),
				(s, e) => this.GoToEntity(entity))
			                         	{
			                         		Enabled = (entity != null)
			                         	};
			if (entity != null)
				goToEntityMenuItem.Text += " (" + entity.Name + ")";
			return goToEntityMenuItem;
		}

		private void GoToEntity(IEntity entity)
		{
			if (entity != null)
				DocumentUtil.Edit(entity.GetDocument(), entity);
		}

		public virtual bool RefeshAlways
		{
			get { return false; }
		}

		/// <summary>
		/// Sealed, so every action's text is always its caption.
		/// </summary>
		public sealed override string ToString()
		{
			return GetCaption();
		}
	}
}
