/*
 * A named, typed column of a Java data set source; name and type sit in undo-aware wrappers and
 * change through UndoManager.PropDo, so edits can be undone. The one-argument constructor defaults
 * to the name "Column" and the String type. Check validates the name against the strict name
 * rules, and CollectUsages reports what the type refers to.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.DataSets
{
	[ModelClass("DataSets", "DataSetColumn")]
	public class DataSetColumn : DocumentObject<JavaDataSetSource>
	{
		private static readonly NameConfig nameConfig = NameConfig.Strict;

		private UndoAware<string> _name;
		private UndoAware<DataType> _type;

		public DataSetColumn(JavaDataSetSource container, string name, DataType type) : base(container)
		{
			_name = new UndoAware<string>(this, name);
			_type = new UndoAware<DataType>(this, type);
		}

        public DataSetColumn(JavaDataSetSource container) : this(container, "Column", DataType.String)
		{
		}

		[ModelProperty("Name", RetentionType.SaveAlways)]
		public string Name
		{
			get { return _name.Value; }
			set { UndoManager.PropDo(this, "name", () => { _name.Value = value; }); }
		}

		public static NameConfig NameConfig
		{
			get { return nameConfig; }
		}

		[ModelProperty("Type", RetentionType.SaveAlways)]
		public DataType Type
		{
			get { return _type.Value; }
			set { UndoManager.PropDo(this, "type", () => { _type.Value = value; }); }
		}

		public void CollectUsages(Usages usages)
		{
			Type.CollectUsages(this, usages, "");
		}

		internal void Check(Problems problems)
		{
			// The same strict configuration is exposed through the static NameConfig property.
			problems.CheckName(nameConfig, this, Name);
		}
	}
}
