/*
 * Lists the breakpoints stored in the settings for the open project in a grid. Each breakpoint's
 * ContainerID is resolved to the microflow object it sits on, so the grid can show element,
 * microflow and module names. Opening or closing a project, structure changes and microflow
 * content changes all call Rebuild, which refreshes containerDict before the grid re-reads
 * GetBreakpoints and drops breakpoints whose container is gone. Toolbar buttons open the
 * microflow, edit a condition, delete the selection and, with experimental features on, export or
 * import the list as JSON.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Gui;
using Newtonsoft.Json;

namespace Zenranix.Modeler.DockControls
{
	public partial class BreakpointsControl : ModelerDockControl
	{
		/// <summary>
		/// Maps a ContainerID to the microflow object found with that ID. Only BuildContainerDict
		/// fills it, so GetContainer returns null for a breakpoint until a rebuild finds its
		/// object.
		/// </summary>
		private readonly Dictionary<Guid, MicroFlowObject> containerDict;
		
		public BreakpointsControl()
		{
			this.InitializeComponent();
			containerDict = new Dictionary<Guid, MicroFlowObject>();
		}

		public override void Init(IDockControlContainer dockContainer)
		{
			base.Init(dockContainer);

			grdBreakpoints.Init(GetBreakpoints,
				config => {
					config.MultiSelect = true;
					config.ReadOnlyCellMarkMode = ReadOnlyCellMarkMode.None;
					config.AddImageColumn("", 20, b => b.GetImage()).FixedWidth(true);
					config.AddCheckBoxColumn("", 24, b => b.Enabled)
						.Set((b, v) => b.SetEnabled(v))
						.FixedWidth(true);
					config.AddTextColumn("Element", 20, b => {
						MicroFlowObject container = GetContainer(b);
						return container != null ? Description.TypeAndName(container, false, true) : "";
					});
					config.AddTextColumn("Microflow", 20, b => {
						MicroFlowObject container = GetContainer(b);
						return container != null ? container.GetMicroflow().Name : "";
					});
					config.AddTextColumn("Module", 20, b => { MicroFlowObject container = GetContainer(b);
						return container != null ? container.GetModule().Name : "";
					});
					config.AddTextColumn("Condition", 20, b => "" + b.Condition);
					config.AddToolEditButton(GoToBreakpoint, "Edit", null).Caption("Open microflow").Image(Resources.microflow);
					config.AddToolEditButton(b => b.EditCondition(GetContainer(b)), "Edit", null).Caption("Edit condition").DefaultButton(false);
					config.AddToolDeleteManyButton(DeleteBreakpoints);
            
					if (ModelerGui.Instance.IncludeExperimentalFeatures)
					{
						config.AddToolSeparator();
						config.AddToolCustomButton("Export", ExportBreakpoints, null);
						config.AddToolCustomButton("Import", ImportBreakpoints, null);
					}
				});
		}

		/// <summary>
		/// Replaces the project's stored breakpoints with those read from a .brk JSON file, asking
		/// first only when some already exist. Cancelling the file dialog leaves the list
		/// unchanged.
		/// </summary>
		private void ImportBreakpoints(List<Breakpoint> ignoreMe)
		{
			var breakpoints = ModelerGui.Instance.Settings.GetBreakpoints(ModelerGui.Instance.Project.FilePath);
			if (breakpoints.Count > 0 && !Dialogs.AskConfirmation("Existing breakpoints will be deleted. Are you sure?"))
				return;
			
			string fileName = Dialogs.OpenFile("Select Breakpoints file", "Breakpoint files (*.brk)|*.brk", null);
			if (fileName != null)
			{
				string content = System.IO.File.ReadAllText(fileName);
				var importedBreakpoints = new List<Breakpoint>();
				// The file is parsed into a separate list first, so the stored list is cleared
				// only after parsing succeeds.
				JsonConvert.PopulateObject(content, importedBreakpoints);
				breakpoints.Clear();
				breakpoints.AddRange(importedBreakpoints);
				Rebuild();
			}
		}

		private void ExportBreakpoints(List<Breakpoint> ignoreMe)
		{
			var fileName = Dialogs.SaveFile("Breakpoints file", "Breakpoint files (*.brk)|*.brk", "breakpoints.brk");
			if (fileName != null)
			{
				var breakpoints = ModelerGui.Instance.Settings.GetBreakpoints(ModelerGui.Instance.Project.FilePath);
				System.IO.File.WriteAllText(fileName, JsonConvert.SerializeObject(breakpoints));
			}
		}

		public MicroFlowObject GetContainer(Breakpoint breakpoint)
		{
			return containerDict.GetOrDefault(breakpoint.ContainerID, null);
		}
		
		protected override void ProjectOpened(IProject project)
		{
			Rebuild();
		}

		protected override void ProjectStructureChanged()
		{
			Rebuild();
		}

		protected override void DocumentContentsChanged(IDocument document)
		{
			if (document is MicroflowBase)
			{
				Rebuild();
			}
		}

		protected override void ProjectClosed(IProject project)
		{
			Rebuild();
		}

		private void Rebuild()
		{
			if (ModelerGui.Instance.Project == null)
			{
				Clear();
			}
			else
			{
				// The dictionary is rebuilt before the grid so that the columns and buttons
				// calling GetContainer see the current containers.
				BuildContainerDict();
				grdBreakpoints.Rebuild();
			}
		}

		private void BuildContainerDict()
		{
			containerDict.Clear();
			
			// Materialized once, so the same instances are matched during the scan and compared in
			// the Except below.
			var breakpoints = GetBreakpoints().ToList();
			if (!breakpoints.Any())
			{
				return;
			}

			var validBreakpoints = new List<Breakpoint>();
			
			foreach (var module in ModelerGui.Instance.Project.GetModules(ModuleCategory.SystemAndUser))
			{
				foreach (var microflow in module.GetDocuments<MicroflowBase>(false))
				{
					microflow.ForeachObjectDo(null, obj => {
						// Only the first breakpoint with a given ContainerID is matched, and the
						// ContainsKey guard maps an ID only once; a second breakpoint sharing that
						// ID is never added to validBreakpoints.
						Breakpoint breakpoint = breakpoints.FirstOrDefault(b => b.ContainerID == obj.ID);
						if (breakpoint != null && !containerDict.ContainsKey(breakpoint.ContainerID))
						{
							containerDict.Add(breakpoint.ContainerID, obj);
							validBreakpoints.Add(breakpoint);
						}
					});
				}
				
			} 
			
			//cleanup any invalid breakpoints
			breakpoints.Except(validBreakpoints).ToList().ForEach(b => b.Remove());
		}

		private static IEnumerable<Breakpoint> GetBreakpoints()
		{
			IProject project = ModelerGui.Instance.Project;
			// With no project this returns an empty list, so the grid shows no rows.
			return project != null ? ModelerGui.Instance.Settings.GetBreakpoints(project.FilePath) : new List<Breakpoint>();
		}

		private void Clear()
		{
			// No project is open here, so GetBreakpoints yields nothing and rebuilding the grid
			// empties it.
			grdBreakpoints.Rebuild();
			containerDict.Clear();
		}

		private void GoToBreakpoint(Breakpoint breakpoint)
		{
			// Does nothing when the last rebuild did not find the breakpoint's container.
			var container = containerDict.GetOrDefault(breakpoint.ContainerID, null);
			if (container != null)
			{
				container.GetMicroflow().Edit(container, false);
			}
		}

		private static void DeleteBreakpoints(List<Breakpoint> selection)
		{
			selection.ForEach(b => b.Remove());
		}
	}
}
