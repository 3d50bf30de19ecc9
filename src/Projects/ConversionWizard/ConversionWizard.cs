/*
 * Wizard that walks a project through conversion steps, each form tagged with a comparable
 * ConversionState. The constructor builds the ordered form list; the start and finished forms are
 * always included, while middle steps below the saved project state are dropped. Every form change
 * copies the form's state into CurrentState and raises ProjectState to it if higher, so
 * ProjectState never decreases. GetNextForm uses ProjectState to jump past the start form, the
 * steps grid colours rows from it, and OnOKPressed writes it back to project settings when
 * saveState is set.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsShell;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	public class ConversionWizard : WizardFormSpec
	{
		private readonly bool saveState;
		private readonly List<ConversionWizardForm> forms = new List<ConversionWizardForm>();

		public ConversionWizard(IProject project, ConversionState migrateState, bool saveState)
		{
			Project = project;
			this.saveState = saveState;
			
			ProjectState = migrateState;
			CurrentState = migrateState;

			var startForm = new StartForm(this);
			forms.Add(startForm);
			AddForm(new SetAppstoreModulesForm(this));
			AddForm(new UpdateAppstoreModulesForm(this));
			AddForm(new FixJavaCodeForm(this));
			AddForm(new FixIntegrationJavaCodeForm(this));
			// The jar-analysis step is left out entirely when the project settings ask to skip it.
			if( !Project.Settings.SkipJarAnalyzerStep )
			{
				AddForm(new MigrateJavaLibsForm(this));
			}
			forms.Add(new FinishedForm(this));

			SetForm(startForm);
		}
		
		public IProject Project { get; private set; }

		ConversionState CurrentState { get; set; }

		ConversionState ProjectState { get; set; }

		protected override int MinimumHeight
		{
			get { return 300; }
		}

		public override string HelpPageName
		{
			get { return "Moving+from+4+to+5"; }
		}

		private void AddForm(ConversionWizardNextForm form)
		{
			// Keeps only steps at or after the saved state, so steps a resumed project already
			// passed are not shown again.
			if( form.ConversionState >= ProjectState )
			{
				forms.Add(form);
			}
		}

		public override bool OnOKPressed()
		{
			var result = base.OnOKPressed();

			if( !saveState )
			{
				return result;
			}
			
			// Skips the save and the structure-change notification when the stored state already
			// matches.
			if( Project.Settings.ConversionState == ProjectState )
			{
				return result;
			}

			Project.Settings.ConversionState = ProjectState;
			Project.Settings.Save();

			Project.RaiseStructureChanged();
			return result;
		}

		protected override bool SetBackForm(IWizardForm form)
		{
			SetWizardState((ConversionWizardForm)form);
			return base.SetBackForm(form);
		}

		public override bool SetForm(IWizardForm form)
		{
			SetWizardState((ConversionWizardForm)form);
			return base.SetForm(form);
		}

		void SetWizardState(ConversionWizardForm form)
		{
			CurrentState = form.ConversionState;

			// Going back also passes through here, but ProjectState is never lowered, so reached
			// progress stays recorded.
			if( CurrentState > ProjectState )
			{
				ProjectState = CurrentState;
			}
		}

		protected override bool IsFinishButtonEnabled
		{
			get { return true; } 
		}

		protected override string FinishCaption
		{
			get { return "Close"; }
		}

		protected override bool HasCancelButton
		{
			get { return false; }
		}

		protected override bool HasBackButton
		{
			get { return false; }
		}

		internal IWizardForm GetNextForm(ConversionWizardForm currentForm)
		{
			// From the start form, a project resumed mid-conversion jumps to the first step at or
			// after its saved state instead of the next listed form.
			if ( currentForm is StartForm && ProjectState != ConversionState.Start )
			{
				return GetFormForProjectState();
			}

			if( currentForm is FinishedForm )
			{
				throw new InvalidOperationException("cannot move to next form");
			}

			var index = forms.IndexOf(currentForm);
			if( index < 0 )
			{
				throw new InvalidOperationException("form not in wizard");
			}

			// FinishedForm is added last and handled above, so index + 1 stays in range for every
			// other listed form.
			return forms[index + 1];
		}

		IWizardForm GetFormForProjectState()
		{
			return forms.First(f => f.ConversionState >= ProjectState);
		}

		internal void AddStepsGrid(IGroup grp)
		{
			grp.AddGrid<ConversionWizardForm>("Steps", () => forms, InitStepsGrid);
		}

		internal bool IsSignInRequired()
		{
			return forms.Any(f => f.SignInRequired);
		}

		private void InitStepsGrid(Utility.Grids.GridConfig<ConversionWizardForm> gridConfig)
		{
			gridConfig.AddImageColumn("", 10, f => ProgressForm.GetStepIcon(GetStepState(f)));
			gridConfig.AddTextColumn("Description", 200, f => f.Title);
		}

		/// <summary>
		/// With ProjectState at a middle step, earlier steps show as completed, that step as active
		/// and later ones as disabled.
		/// </summary>
		private StepState GetStepState(ConversionWizardForm form)
		{
			var ps = ProjectState;
			if( form.ConversionState < ps )
			{
				return StepState.Completed;
			}
			
			if( form.ConversionState == ps )
			{
				return StepState.Active;
			}

			return StepState.Disabled;
		}
	}
}
