using System;

namespace Zenranix.Modeler.Utility.Eithers
{
    /// <summary>
    /// A value that is either a TLeft or a TRight; the branch is fixed when the value is made, so
    /// a null value still belongs to its branch.
    /// </summary>
    public class Either<TLeft, TRight>
    {
        private readonly bool isLeft;
        private readonly TLeft left;
        private readonly TRight right;

        private Either(bool isLeft, TLeft left, TRight right)
        {
            this.isLeft = isLeft;
            this.left = left;
            this.right = right;
        }

        public static Either<TLeft, TRight> Left(TLeft value)
        {
            return new Either<TLeft, TRight>(true, value, default(TRight));
        }

        public static Either<TLeft, TRight> Right(TRight value)
        {
            return new Either<TLeft, TRight>(false, default(TLeft), value);
        }

        /// <summary>
        /// The result of the function of the branch the value is in.
        /// </summary>
        public TResult Evaluate<TResult>(Func<TLeft, TResult> onLeft, Func<TRight, TResult> onRight)
        {
            return isLeft ? onLeft(left) : onRight(right);
        }

        /// <summary>
        /// Runs the action of the branch the value is in.
        /// </summary>
        public void Execute(Action<TLeft> onLeft, Action<TRight> onRight)
        {
            if (isLeft)
                onLeft(left);
            else
                onRight(right);
        }
    }
}
