/*
 * Builds two eithers from EitherUtil.Condition with the same values and opposite conditions, then
 * checks what Evaluate returns and which callback Execute fires.
 */
using System.Collections.Generic;
using Xunit;
using Zenranix.Modeler.Utility.Eithers;

namespace Zenranix.Modeler.Tests.Utility
{
    public class EitherTests
    {
        // The condition picks the branch, even for a null value; only that branch's code runs.
        [Fact]
        public void ConditionPicksTheBranchThatEvaluateAndExecuteRun()
        {
            var literal = EitherUtil.Condition(true, "10", (object)null);
            // False selects the right branch even though its value is null, so Evaluate below
            // returns "?" and not "10".
            var attribute = EitherUtil.Condition(false, "10", (object)null);

            Assert.Equal("10", literal.Evaluate(s => s, o => "?"));
            Assert.Equal("?", attribute.Evaluate(s => s, o => "?"));

            // Records each callback that runs, so a call into the left action would show up as an
            // extra entry.
            var ran = new List<string>();
            attribute.Execute(s => ran.Add("left"), o => ran.Add("right"));
            Assert.Equal(new[] { "right" }, ran);
        }
    }
}
