/*
 * Carries the settings for one expression wizard session: the type the result must have, whether
 * constants and tokens are offered, whether any enumeration attribute is accepted, and an earlier
 * expression. Equality is by value over those four properties, so two configs built separately
 * with the same settings compare equal and hash alike.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows
{
    public class ExpressionWizardConfig
    {
        public ExpressionWizardConfig(DataType expectedType)
        {
            ExpectedType = expectedType;
            // Constants and tokens are on by default; a caller turns them off to force a variable
            // choice.
            AllowConstantsAndTokens = true;
        }

        public DataType ExpectedType { get; set; }
        public bool AllowConstantsAndTokens { get; set; }
        public bool AllowAnyEnum { get; set; }
        public MicroFlowExpression OldExpression { get; set; }

        public bool Equals(ExpressionWizardConfig other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return other.ExpectedType.Equals(ExpectedType) && other.AllowConstantsAndTokens.Equals(AllowConstantsAndTokens) && other.AllowAnyEnum.Equals(AllowAnyEnum) && Equals(other.OldExpression, OldExpression);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires an exact type match, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != typeof(ExpressionWizardConfig))
            {
                return false;
            }
            return Equals((ExpressionWizardConfig)obj);
        }   

        public override int GetHashCode()
        {
            unchecked
            {
                int result = ExpectedType.GetHashCode();
                // Each step multiplies the running hash by 397 before XOR-ing in the next field,
                // so field order affects the result.
                result = (result * 397) ^ AllowConstantsAndTokens.GetHashCode();
                result = (result * 397) ^ AllowAnyEnum.GetHashCode();
                result = (result * 397) ^ (OldExpression != null ? OldExpression.GetHashCode() : 0);
                return result;
            }
        }

        public static bool operator ==(ExpressionWizardConfig left, ExpressionWizardConfig right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ExpressionWizardConfig left, ExpressionWizardConfig right)
        {
            return !Equals(left, right);
        }
    }
}
