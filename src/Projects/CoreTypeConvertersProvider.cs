/*
 * Supplies storage converters for core modeler types and is exported through MEF. AnyConverters
 * yields the base converters first. It then adds Point, Size and Color, stored as integers
 * separated by semicolons, followed by the constraint, expression and query types.
 * ModelerConverters adds path and data type converters to the base set. Init registers identifier
 * types that are built from strings. Each parse method turns any failure into a FormatException
 * that carries the input text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.RegularExpressions;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.Projects
{
	[Export(typeof(IStorageTypeConvertersProvider))]
	public class CoreTypeConvertersProvider : StorageTypeConvertersProvider
	{
		public override IEnumerable<StorageTypeConverter> AnyConverters
		{
			get
			{
				// The base converters come out before the core ones.
				foreach (var baseResult in base.AnyConverters)
					yield return baseResult;

				// Point(3, 4) is stored as "3;4", and ParsePoint reads it back.
				yield return StorageTypeConverter.Create(ParsePoint, p => p.X + ";" + p.Y);
				yield return StorageTypeConverter.Create(ParseSize, s => s.Width + ";" + s.Height);
				// Only R, G and B are stored. Reading back with the three-argument Color.FromArgb
				// gives alpha 255.
				yield return StorageTypeConverter.Create(ParseColor, c => c.R + ";" + c.G + ";" + c.B);
				yield return StorageTypeConverter.Create<XPathConstraint>();
				yield return StorageTypeConverter.Create<MicroFlowExpression>();
				yield return StorageTypeConverter.Create<OqlQuery>();
			}
		}

		public override IEnumerable<StorageTypeConverter> ModelerConverters
		{
			get
			{
				// Concat adds the three modeler-only converters after the base sequence.
				return base.ModelerConverters.Concat(ListUtil.New(
					StorageTypeConverter.Create<EntityPath>(),
					StorageTypeConverter.Create<AttributePath>(),
					StorageTypeConverter.Create<DataType>()
					));
			}
		}

		/// <summary>
		/// Base registration runs first. After it, every identifier type listed here is registered
		/// for creation from its string form.
		/// </summary>
		public override void Init()
		{
			base.Init();

			RegisterFromString<MicroflowIdentifier>();
			RegisterFromString<AssociationIdentifier>();
			RegisterFromString<EntityIdentifier>();
			RegisterFromString<AttributeIdentifier>();
			RegisterFromString<MicroflowParameterIdentifier>();
			RegisterFromString<RuleIdentifier>();
			RegisterFromString<RuleParameterIdentifier>();
			RegisterFromString<JavaActionIdentifier>();
			RegisterFromString<JavaActionParameterIdentifier>();
			RegisterFromString<EnumerationIdentifier>();
			RegisterFromString<EnumerationValueIdentifier>();
			RegisterFromString<ImageIdentifier>();
			RegisterFromString<ImageCollectionIdentifier>();
			RegisterFromString<DataSetIdentifier>();
			RegisterFromString<RegularExpressionIdentifier>();
			RegisterFromString<UserRoleIdentifier>();
			RegisterFromString<ModuleRoleIdentifier>();
			RegisterFromString<ModuleIdentifier>();
			RegisterFromString<ConstantIdentifier>();
		}


		/// <summary>
		/// Splits on ';' and parses the first two fields; any extra fields are ignored. Too few
		/// fields, a non-number or null input are all caught, so "1;x" throws FormatException
		/// "Invalid Point: 1;x".
		/// </summary>
		[FromStorage]
		private static Point ParsePoint(string str)
		{
			try
			{
				var args = str.Split(';');
				return new Point(int.Parse(args[0]), int.Parse(args[1]));
			}
			catch
			{
				throw new FormatException("Invalid Point: " + str);
			}
		}

		/// <summary>
		/// Same format as ParsePoint, so "10;20" gives width 10 and height 20.
		/// </summary>
		private static Size ParseSize(string str)
		{
			try
			{
				var args = str.Split(';');
				return new Size(int.Parse(args[0]), int.Parse(args[1]));
			}
			catch
			{
				throw new FormatException("Invalid Size: " + str);
			}
		}

		/// <summary>
		/// Needs three fields. A component outside 0 to 255 makes Color.FromArgb throw, and that is
		/// also reported as FormatException, as for "300;0;0".
		/// </summary>
		private static Color ParseColor(string str)
		{
			try
			{
				var args = str.Split(';');
				return Color.FromArgb(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]));
			}
			catch
			{
				throw new FormatException("Invalid Color: " + str);
			}
		}
	}
}
