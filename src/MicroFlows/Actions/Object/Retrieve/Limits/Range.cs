/*
 * Abstract base for the range of a retrieve, meaning whether it returns all objects, the first one
 * or a custom slice. It supplies the shared "Range" radio-button control. That control reads the
 * current kind from the concrete subclass, and when the user changes it, it swaps in a new range
 * object through the given pointer. Subclasses supply list-ness, usages, checks and variable
 * handling.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits
{
	using System.Collections.Generic;
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility.Forms;

	[ModelClass( "Microflows", "Range" )]
	public abstract class Range : DocumentObject<IRangeContainer>
	{
		protected Range( IRangeContainer container )
			: base( container )
		{
		}

		protected const string LIMIT_TEXT = "Limit";
		protected const string OFFSET_TEXT = "Offset";

		public abstract bool IsList { get; }

		public virtual void CollectRangeControls(IGroup grp, Pointer<Range> rangePtr, bool editable)
		{
			// Wraps the range pointer in a pointer of enum values so the radio buttons can read
			// and write the range kind directly.
			var x = GetRangeType(rangePtr);

			grp.AddRadioButtonsEnum<RangeTypeEnum>( "Range" )
				.Get(x.Get)
				.Set(x.Set)
				.Editable( editable );
		}

		private Pointer<RangeTypeEnum> GetRangeType( Pointer<Range> rangePtr )
		{
			// Anything that is not a CustomRange is cast to ConstantRange, whose SingleObject flag
			// separates First from All.
			return PointerUtil.New(
				() => rangePtr.Get() is CustomRange ? RangeTypeEnum.Custom : (((ConstantRange) rangePtr.Get()).SingleObject ? RangeTypeEnum.First : RangeTypeEnum.All),
				v => {
						 // Each choice builds a fresh range owned by the same container, so
						 // settings of the previous range are not carried over; for example,
						 // switching Custom to All and back gives an empty CustomRange.
						 switch( v ) {
							 case RangeTypeEnum.All:
								 rangePtr.Set( new ConstantRange( Container ) { SingleObject = false } );
								 break;
							 case RangeTypeEnum.First:
								 rangePtr.Set( new ConstantRange( Container ) { SingleObject = true } );
								 break;
							 case RangeTypeEnum.Custom:
								 rangePtr.Set( new CustomRange( Container ) );
								 break;
							 default:
								 throw new System.ArgumentOutOfRangeException( "v" );
						 }
					 } );
		}

		public abstract void CollectUsages( Usages usages );
		public abstract void Check( Problems problems );
		public abstract IEnumerable<string> GetUsedVariables();
		public abstract void RenameVariable( string oldName, string newName );
	}
}
