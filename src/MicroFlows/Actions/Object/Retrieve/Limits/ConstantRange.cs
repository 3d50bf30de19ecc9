/*
 * A range with no expressions: it retrieves either all matching objects or only the first. Because
 * it has no inputs, it reports no usages, problems or variables, and renaming does nothing.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits
{
	using System.Collections.Generic;
	using System.Linq;
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;

	[ModelClass( "Microflows", "ConstantRange" )]
	public class ConstantRange : Range
	{
		private readonly UndoAware<bool> _singleObject;

		public ConstantRange( IRangeContainer container )
			: base( container )
		{
			_singleObject = new UndoAware<bool>( this, false );
		}

		[ModelProperty( "SingleObject", RetentionType.Both )]
		public bool SingleObject
		{
			get
			{
				return _singleObject.Value;
			}
			set
			{
				// This setter assigns the UndoAware value directly; the range selector does not
				// change it, and instead replaces the whole range with a new instance.
				_singleObject.Value = value;
			}
		}

		public override bool IsList
		{
			get
			{
				// SingleObject true means only the first object is retrieved, so the result is a
				// single object rather than a list.
				return !SingleObject;
			}
		}

		public override void CollectUsages( Usages usages )
		{
			// do nothing.
		}

		public override void Check( Problems problems )
		{
			// do nothing;
		}

		public override IEnumerable<string> GetUsedVariables()
		{
			return Enumerable.Empty<string>();
		}

		public override void RenameVariable( string oldName, string newName )
		{
		}
	}
}
