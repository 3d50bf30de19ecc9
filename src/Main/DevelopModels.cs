/*
 * Declares main-window plug-in contracts for development menu items, project opening, storage type
 * converters and summaries. It also declares enums for deployment environments, feedback kinds,
 * ways of opening a project and where a project is kept.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Main.NewProject;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;


namespace Zenranix.Modeler.Main
{
	public interface IDevMenuProvider
	{
		IEnumerable<ToolStripItem> CreateItems();
	}

	internal interface IProjectOpener
	{
		/// <summary>
		/// forceConvert defaults to false. OpenTeamServerProject takes a GUID string and
		/// OpenAppStoreProject takes an app id, and unlike the other two it returns nothing.
		/// </summary>
		bool OpenProject(string projectFilePath, bool forceConvert = false);
		bool OpenTeamServerProject(string projectGuid);
		void OpenAppStoreProject(string appStoreAppId);
	}

	public interface IStorageTypeConvertersProvider
	{
		IEnumerable<StorageTypeConverter> ModelerConverters { get; }
		void Init();
	}

	public interface ISummaryProvider
	{
		IEnumerable<SummaryEntry> GetSummaries();
	}

	/// <summary>
	/// Each member is a single letter. Its Description attribute holds the full stage name:
	/// Development, Test, Acceptance or Production.
	/// </summary>
	public enum DtapEnvironment
	{
		[Description("Development")]
		D,
		[Description("Test")]
		T,
		[Description("Acceptance")]
		A,
		[Description("Production")]
		P
	}

	public enum FeedbackType
	{
		Issue,
		Idea,
		Question
	}

	public enum OpenProjectType
	{
		Local,
		SprintrCheckout,
		SprintrImport
	}

	/// <summary>
	/// The Description texts show Sprintr as "Team Server" and Local as "Disk".
	/// </summary>
	public enum ProjectType
	{
		[Description("Team Server")]
		Sprintr,
		[Description("Disk")]
		Local
	}
}
