namespace Zenranix.Modeler.Utility.Eithers
{
    public static class EitherUtil
    {
        /// <summary>
        /// The left value when the condition holds, otherwise the right value.
        /// </summary>
        public static Either<TLeft, TRight> Condition<TLeft, TRight>(bool condition, TLeft left, TRight right)
        {
            return condition ? Either<TLeft, TRight>.Left(left) : Either<TLeft, TRight>.Right(right);
        }
    }
}
