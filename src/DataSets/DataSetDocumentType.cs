/*
 * Registers data sets as a document type through an MEF export. It supplies the display name,
 * icon, ordering weight, namespace and category. Identifiers are built from the module identifier
 * and the name. A new data set opens its editor right away, and that DataSetEditor control is
 * modal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
	[Export(typeof(IDocumentType))]
	public class DataSetDocumentType : NamedDocumentType<DataSet>
	{
		public override string Name
		{
			get { return "Data set"; }
		}

		public override Image Icon
		{
			get { return Resources.oqlQuery; }
		}

		public override float Weight
		{
			get { return 4f; }
		}

		public override string Namespace
		{
			get { return "Action"; }
		}

		public override string Category
		{
			get { return "Resources"; }
		}

		/// <summary>
		/// DataSet.Identifier casts this result to DataSetIdentifier.
		/// </summary>
		public override Identifier CreateIdentifier(IModule module, string name)
		{
			return new DataSetIdentifier(module.Identifier, name);
		}

		public override bool EditNewDocument
		{
			get { return true; }
		}

		protected override Control CreateEditor(DataSet publishedWebService)
		{
			return new DataSetEditor(publishedWebService);
		}

		public override bool HasModalEditor
		{
			get { return true; }
		}
	}
}
