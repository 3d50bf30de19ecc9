/*
 * Models a range validation rule whose bounds can each be a literal string or a reference to
 * another attribute. TypeOfRange decides which bounds apply: Values yields the minimum, the
 * maximum or both, and Check follows that choice. Each bound is read through Min or Max, which
 * choose by the matching Use flag, and every setting lives in an undo-aware field.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Eithers;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "RangeRuleInfo")]
	public class RangeRuleInfo : RuleInfo
	{
		public RangeRuleInfo(ValidationRule rule) : base(rule)
		{
			attrIdentifierMin = new UndoAware<AttributeIdentifier>(this, null);
			attrIdentifierMax = new UndoAware<AttributeIdentifier>(this, null);
			minValue = new UndoAware<string>(this, "");
			maxValue = new UndoAware<string>(this, "");
			// Both Use flags start true and the range type starts as Between, so a new rule has
			// two empty literal values and null attribute identifiers.
			useMinValue = new UndoAware<bool>(this, true);
			useMaxValue = new UndoAware<bool>(this, true);
			typeOfRange = new UndoAware<RangeType>(this, RangeType.Between);
		}

		readonly UndoAware<string> minValue;
		readonly UndoAware<string> maxValue;
		readonly UndoAware<AttributeIdentifier> attrIdentifierMin;
		readonly UndoAware<AttributeIdentifier> attrIdentifierMax;
		readonly UndoAware<bool> useMinValue;
		readonly UndoAware<bool> useMaxValue;
		readonly UndoAware<RangeType> typeOfRange;

		/// <summary>
		/// Yields the bounds that apply to the current range type, minimum before maximum for
		/// Between; because it is an iterator, an unknown range type throws only when the sequence
		/// is enumerated.
		/// </summary>
		IEnumerable<Either<string, AttributeIdentifier>> Values
		{
			get
			{
				switch (TypeOfRange)
				{
					case RangeType.GreaterThanOrEqualTo:
						yield return Min;
						break;
					case RangeType.SmallerThanOrEqualTo:
						yield return Max;
						break;
					case RangeType.Between:
						yield return Min;
						yield return Max;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		Either<string, AttributeIdentifier> Min
		{
			// Picks either the literal MinValue or MinAttributeId depending on UseMinValue; the
			// unselected one stays stored but is ignored.
			get { return EitherUtil.Condition(UseMinValue, MinValue, MinAttributeId); }
		}

		Either<string, AttributeIdentifier> Max
		{
			get { return EitherUtil.Condition(UseMaxValue, MaxValue, MaxAttributeId); }
		}

		[ModelProperty("MinValue", RetentionType.Document)]
		public string MinValue
		{
			get { return minValue.Value; }
			set { UndoDo(() => { minValue.Value = value; }); }
		}

		[ModelProperty("MaxValue", RetentionType.Document)]
		public string MaxValue
		{
			get { return maxValue.Value; }
			set { UndoDo(() => { maxValue.Value = value; }); }
		}

		[ModelProperty("UseMinValue", RetentionType.Document)]
		public bool UseMinValue
		{
			get { return useMinValue.Value; }
			set { UndoDo(() => { useMinValue.Value = value; }); }
		}

		[ModelProperty("UseMaxValue", RetentionType.Document)]
		public bool UseMaxValue
		{
			get { return useMaxValue.Value; }
			set { UndoDo(() => { useMaxValue.Value = value; }); }
		}

		[ModelProperty("TypeOfRange", RetentionType.Document)]
		public RangeType TypeOfRange
		{
			get { return typeOfRange.Value; }
			set { UndoDo(() => { typeOfRange.Value = value; }); }
		}

		public IAttr MinAttribute
		{
			get { return MinAttributeId.Resolve(this); }
		}

		[ModelProperty("MinAttribute", RetentionType.Document)]
		public AttributeIdentifier MinAttributeId
		{
			get { return attrIdentifierMin.Value; }
			set { UndoDo(() => { attrIdentifierMin.Value = value; }); }
		}

		public IAttr MaxAttribute
		{
			get { return MaxAttributeId.Resolve(this); }
		}

		[ModelProperty("MaxAttribute", RetentionType.Document)]
		public AttributeIdentifier MaxAttributeId
		{
			get { return attrIdentifierMax.Value; }
			set { UndoDo(() => { attrIdentifierMax.Value = value; }); }
		}

		public override string RuleAsString
		{
			get
			{
				// Both bounds are rendered even when only one is shown; for example Between with a
				// literal "1" and an attribute named Total gives "Between 1 and 'Total'
				// (inclusive)".
				string minimalValue = MinMaxToString(Min);
				string maximalValue = MinMaxToString(Max);
				
				string rangeRule = "";
				
				if (TypeOfRange == RangeType.Between) 
				{
					rangeRule = "Between " + minimalValue + " and " + maximalValue + " (inclusive)";
				}
				if (TypeOfRange == RangeType.GreaterThanOrEqualTo)
				{
					rangeRule = "Greater than or equal to " + minimalValue;
				}
				if (TypeOfRange == RangeType.SmallerThanOrEqualTo)
				{
					rangeRule = "Smaller than or equal to " + maximalValue;
				}
				
				
				return rangeRule;
			}
		}
		
		/// <summary>
		/// Literals pass through unchanged, an attribute bound is quoted by name, and a null
		/// identifier renders as "?".
		/// </summary>
		static string MinMaxToString(Either<string, AttributeIdentifier> either)
		{
			return either.Evaluate(s => s,
			                       attribute => attribute != null ? "'" + attribute.Name + "'" : "?");
		}

		public override void Check(Problems problems)
		{
			// Resolves the attribute this rule belongs to, through its container, so each bound
			// can be checked against that attribute's type.
			var attribute = Container.AttributeId.Resolve(this);

			foreach (var value in Values)
				CheckMinMax(problems, attribute, value);
		}

		void CheckMinMax(Problems problems, IAttr attribute, Either<string, AttributeIdentifier> either)
		{
			// Only literal bounds on DateTime attributes are validated; attribute-reference bounds
			// and other attribute types produce no problems.
			either.Execute(value =>
			{
				if (attribute.Type != AttributeType.DateTime)
					return;

				try 
				{
					// Any exception from parsing counts as an invalid date, and one error is
					// recorded per bad bound, so Between can report two.
					Attr.ParseDateTime(value);
				} 
				catch 
				{
					var result = Result.Failure("Validation rule DateTime value should be a valid date (and time) in the format 'yyyy-mm-dd [hh:mm[:ss]]'.");
					if (result.Failed)
						problems.AddError(result).At(this);
				}
			},
			attr => { });
		}
	}
}
