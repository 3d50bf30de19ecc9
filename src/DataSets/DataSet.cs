/*
 * A data set model document holds a source (an OQL source by default), an undo-aware list of
 * parameters and an access object. CollectUsages and Check pass on to the source, each parameter
 * and the access data. Check also flags documentation that fails the Java comment check and
 * parameter names that repeat when case is ignored. When the source is a JavaDataSetSource, the
 * data set has a Java file whose path comes from DataSetCode.GetDataSetFile. The file-system hooks
 * move, delete or restore that file through SvnUtil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.VersionControl;
using System.ComponentModel;
using System.IO;

namespace Zenranix.Modeler.DataSets
{
	[ModelClass("DataSets", "DataSet")]
	public class DataSet : NamedDocument, IFileSystemResource
	{
		/// <summary>
		/// DataSetCode.ColumnTypeClass maps exactly these six kinds to Java classes and throws for
		/// any other kind.
		/// </summary>
		public static readonly DataTypeKind[] ALLOWED_COLUMN_TYPES = new[] {
			DataTypeKind.Boolean, DataTypeKind.DateTime, DataTypeKind.Enumeration, DataTypeKind.Float, DataTypeKind.Integer, DataTypeKind.String
		};

		/// <summary>
		/// Unlike the column list, this includes Object and the range kinds but not String or
		/// Float.
		/// </summary>
		public static readonly DataTypeKind[] ALLOWED_PARAMETER_TYPES = new[] {
			DataTypeKind.Object, DataTypeKind.Boolean, DataTypeKind.DateTimeRange, DataTypeKind.Integer, DataTypeKind.IntegerRange,
			DataTypeKind.Enumeration, DataTypeKind.FloatRange
		};

		private readonly UndoAware<DataSetSource> source;

		private readonly UndoAwareList<DataSetParameter> parameters;

		private DataSetAccess dataSetAccess;

		public DataSet(FolderBase container, string name) : base(container, name)
		{
			// New data sets start with an OQL source; holding it in UndoAware lets a replacement
			// made through Source be undone.
			source = new UndoAware<DataSetSource>(this, new OqlDataSetSource(this));
			parameters = new UndoAwareList<DataSetParameter>(this);
			dataSetAccess = new DataSetAccess(this);
		}

		/// <summary>
		/// Passes an empty name; the attribute marks this constructor as called without a visible
		/// caller.
		/// </summary>
		[UsedImplicitly]
		private DataSet(FolderBase container) : this(container, "")
		{
		}

		[ModelProperty("Source", RetentionType.SaveAlways)]
		[Browsable(false)]
		public DataSetSource Source
		{
			get { return source.Value; }
			// The change runs inside UndoManager.PropDo under the property name "source", so it is
			// recorded as an undoable step.
			set { UndoManager.PropDo(this, "source", () => { source.Value = value; }); }
		}

		#region Parameters

		[Browsable(false)]
		[ModelProperty("Parameters", RetentionType.SaveAlways)]
		public SimpleUndoAwareList<DataSetParameter> Parameters
		{
			// Each get builds a new SimpleUndoAwareList around the same backing parameters field.
			get { return new SimpleUndoAwareList<DataSetParameter>(parameters); }
		}

		#endregion

		[ModelProperty("DataSetAccess", RetentionType.SaveAlways)]
		[Browsable(false)]
		public DataSetAccess DataSetAccess
		{
			get { return dataSetAccess; }
			set
			{
				// The incoming access object is re-parented to this data set before it is stored,
				// and this assignment is not wrapped in an undo step; a null value throws at this
				// line.
				value.Container = this;
				dataSetAccess = value;
			}
		}

		[Browsable(false)]
		public DataSetIdentifier Identifier
		{
			// The identifier is built from the current module and name on each call, so it follows
			// renames; the cast relies on CreateIdentifier returning a DataSetIdentifier, as
			// DataSetDocumentType does.
			get { return (DataSetIdentifier) DocumentType.CreateIdentifier(GetModule(), Name); }
		}

		public DataSetParameter FindParameter(string name)
		{
			// The match is exact and case-sensitive, while Check compares names without regard to
			// case; returns null when nothing matches.
			return Parameters.FirstOrDefault(p => p.Name == name);
		}

		public override void CollectUsages(Usages usages)
		{
			Source.CollectUsages(usages);
			foreach (DataSetParameter parameter in Parameters)
				parameter.CollectUsages(usages);

			dataSetAccess.CollectUsages(usages);
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

			// Documentation becomes the class comment of the generated Java file (see
			// DataSetCode.ClassHeader).
			if (!JavaAction.IsValidJavaComment(Documentation))
				problems.AddError("Documentation contains illegal characters.").At(this);

			Source.Check(problems);
			// Names are compared ignoring case, so parameters "Start" and "start" are reported as
			// duplicates.
			foreach (string duplicate in GetParameterNames().Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase))
				problems.AddError("Duplicate parameter name '{0}'.", duplicate).At(this);

			foreach (DataSetParameter parameter in Parameters)
				parameter.Check(problems);

			var dataSetParameterAccessObjects = this.GetAllStorageObjects<DataSetParameterAccess>();
			foreach (DataSetParameterAccess parameter in dataSetParameterAccessObjects)
				parameter.Check(problems);
		}

		private IEnumerable<string> GetParameterNames()
		{
			foreach (DataSetParameter parameter in Parameters)
				yield return parameter.Name;
		}

		public List<string> GetColumnNames()
		{
			return Source.GetColumnNames();
		}

		public override void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
		{
			// Only Java-backed data sets contribute a file; an OQL source generates no Java code.
			if (Source is JavaDataSetSource)
				javaFiles.Add(JavaFileKind.JavaAction, GetRelativeFilePath(GetModule(), Name));
		}

		/// <summary>
		/// Missing arguments fall back to the current module and name; UpdateFileSystemForMove
		/// passes the old and new values explicitly.
		/// </summary>
		private string GetAbsoluteFilePath(IModule module = null, string name = null)
		{
			return Path.Combine(GetProject().ProjectDir,
			                    GetRelativeFilePath(module ?? GetModule(), name ?? Name));
		}

		private static string GetRelativeFilePath(IModule module, string name)
		{
			return DataSetCode.GetDataSetFile(module, name, true);
		}

		public override string GetHelpPageName()
		{
			return "Data+Sets";
		}

		public bool UpdateFileSystemForMove(ActionMode mode, IModule oldContainer, string oldName, IModule newContainer, string newName)
		{
			string oldPath = GetAbsoluteFilePath(oldContainer, oldName);
			// With no file at the old location, such as for an OQL source, nothing is moved and
			// the move counts as successful.
			if (!File.Exists(oldPath))
				return true;

			string newPath = GetAbsoluteFilePath(newContainer, newName);
			// Identical paths mean the move or rename does not change the file location.
			if (oldPath == newPath)
				return true;

			return SvnUtil.MoveFile(mode, "data set", oldPath, newPath);
		}

		public void UpdateFileSystemForDelete()
		{
			// The file is deleted only when exactly one Java-backed data set in the module carries
			// this name.
			if (GetModule().GetDocuments<DataSet>(j => j.Source is JavaDataSetSource && j.Name == Name).Count() == 1)
				SvnUtil.DeleteFile("data set", GetAbsoluteFilePath());
		}

		public void UpdateFileSystemForRestore()
		{
			string path = GetAbsoluteFilePath();
			// The file is reverted from version control only when it is absent from disk.
			if (!File.Exists(path))
				SvnUtil.Revert(path);
		}
	}
}
