/*
 * Records a path of named steps as a stack: AddStep pushes, RemoveStep drops the latest step, and
 * ToString joins the steps with ' > '. Duplicate copies the list so that the two traces change
 * independently.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
    public class ApplicationTrace
    {
        private List<string> steps;

        public ApplicationTrace()
        {
            steps = new List<string>();
        }

        public void AddStep(string step)
        {
            steps.Add(step);
        }

        /// <summary>
        /// On an empty trace this throws, because the index would be -1.
        /// </summary>
        public void RemoveStep()
        {
            steps.RemoveAt(steps.Count - 1);
        }

        public ApplicationTrace Duplicate()
        {
            return new ApplicationTrace {steps = new List<string>(steps)};
        }

        public override string ToString()
        {
            return steps.Separated(" > ");
        }
    }
}
