/*
 * Collects the errors and warnings of one project check. Check turns on the resolve cache and runs
 * conflict checks, then the plugin checks that come before usage resolution, then the usage check.
 * Only if every usage resolved does it run the plugin checks that come after, and it turns the
 * cache off at the end. Each problem goes through AddProblem, which limits counts to
 * MAX_ERROR_COUNT: one error too many ends the check with TooManyErrorsException, which Check
 * catches so the partial list is returned, while extra warnings are dropped. Named problems are
 * kept once per name in a separate dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Common
{
    public class Problems : IProblems
    {
        /// <summary>
        /// Limit for errors and for warnings, counted separately; crossing it adds one marker
        /// problem.
        /// </summary>
        internal const int MAX_ERROR_COUNT = 1336;
        private readonly List<Problem> problems;
        private readonly IDictionary<string, Problem> namedProblems;
        private readonly IUsages usages;
        /// <summary>
        /// errorCount includes the error that crosses the limit, so it can exceed MAX_ERROR_COUNT
        /// by one.
        /// </summary>
        private int errorCount = 0, warningCount = 0;

        public Problems (IUsages usages)
        {
            this.namedProblems = new Dictionary<string, Problem> ();
            this.problems = new List<Problem> ();
            this.usages = usages;
            errorCount = 0;
        }

        public IUsages Usages
        {
            get { return usages; }
        }

        public int ErrorCount
        {
            get { return errorCount; }
        }

        private bool CheckUsages ()
        {
            bool ok = true;
            // Usages marked IsIgnoredInChecks are skipped, as are the system module's owner and
            // changed-by identifiers.
            foreach (var usage in usages.GetAllUsages().Where(x => !x.IsIgnoredInChecks)) {
                foreach (var ident in usage.ToplevelIdentifiers) {
                    if (!SystemModule.OwnerId.Equals (ident) && !SystemModule.ChangedById.Equals (ident))
                    {
                        // &= evaluates CheckIdentifier every time, so every undefined identifier
                        // is reported, not just the first.
                        ok &= CheckIdentifier (this, usage, ident);
                    }
                }
            }
            return ok;
        }

        private static bool CheckIdentifier (Problems problems, Usage usage, IIdentifier targetId)
        {
            // Resolves against the usage's origin. On failure the error is placed at the origin's
            // property, and the resolver message starts lower-case.
            var res = ResolveCache.Instance.ResolveUntyped (targetId, usage.Origin);
            if (res.Failed)
                problems.AddError ("Undefined {0} '{1}' ({2}).", Description.Type (targetId.ResolvedType, true), targetId, StringUtil.LowerCaseFirst (res.ErrorMessage))
                        .AtProperty (usage.Origin, usage.PropertyName);
            return res.Successful;
        }

        public static Problems Check (IProject project)
        {
            var usages = project.CollectUsages ();
            var problems = new Problems (usages);

            try {
                // The cache is on only during this check; finally turns it off even if a check
                // throws.
                ResolveCache.Instance.Enable (project);
                RevUtil.CheckConflicts (project.GetAllStorageObjects<IStorageUnit> (), problems, "project");
                foreach (var c in PluginBase<ProjectCheckRegistry>.Instance.BeforeCheckUsages)
                    c.Check (project, problems);

                // The later plugin checks run only when every usage resolved.
                if (problems.CheckUsages ()) {
                    foreach (var c in PluginBase<ProjectCheckRegistry>.Instance.AfterCheckUsages)
                        c.Check (project, problems);
                }
            } catch (TooManyErrorsException) {
            } finally {
                ResolveCache.Instance.Disable ();
            }

            return problems;
        }

        internal IEnumerable<Problem> GetAllProblems ()
        {
            // Unnamed problems come first, in the order they were added, followed by the named
            // ones.
            return problems.Concat (namedProblems.Values);
        }

        [OldStyle (""), StringFormatMethod ("messageFormat")]
        public Problem AddNamedError (string name, string messageFormat, params object[] args)
        {
            return AddProblem (name, new Problem (ProblemSeverity.Error, messageFormat, args));
        }

        [StringFormatMethod ("messageFormat")]
        public IProblem AddError (string messageFormat, params object[] args)
        {
            return AddProblem (null, new Problem (ProblemSeverity.Error, messageFormat, args));
        }

        [StringFormatMethod ("messageFormat")]
        public Problem AddWarning (string messageFormat, params object[] args)
        {
            return AddProblem (null, new Problem (ProblemSeverity.Warning, messageFormat, args));
        }

        public IProblem AddError (Result result)
        {
            if (!result.Successful)
                return AddError (result.ErrorMessage);
            // A successful result returns a warning that is never added to the list, so chained
            // calls such as At still have an object to work on.
            return new Problem (ProblemSeverity.Warning, "stub problem");
        }

        private Problem AddProblem (string name, Problem problem)
        {
            // If the name is already taken, the earlier problem is returned and the new one is
            // dropped uncounted.
            if (name != null && namedProblems.ContainsKey (name))
                return namedProblems [name];

            if (problem.Severity == ProblemSeverity.Error) {
                // Example: the 1337th error adds the TooManyErrors marker and throws, leaving 1336
                // stored errors.
                if (++errorCount > MAX_ERROR_COUNT) {
                    namedProblems.Add ("TooManyErrors", new Problem (ProblemSeverity.Error, "Too many errors. Only displaying the first {0}.", MAX_ERROR_COUNT));
                    throw new TooManyErrorsException ();
                }
            } else {
                if (++warningCount > MAX_ERROR_COUNT) {
                    // The marker is added only on the first overflow. The 1337th warning and every
                    // later one are returned but not stored.
                    if (warningCount == MAX_ERROR_COUNT + 1)
                        namedProblems.Add ("TooManyWarnings", new Problem (ProblemSeverity.Warning, "Too many warnings. Only displaying the first {0}.", MAX_ERROR_COUNT));
                    return problem;
                }
            }

            if (name == null)
                problems.Add (problem);
            else
                namedProblems.Add (name, problem);
            return problem;
        }

        public void CheckName (NameConfig config, IDocumentObject origin, string name)
        {
            // Wraps the object in a DocumentLocation with empty details.
            CheckName (config, new DocumentLocation (origin, ""), name);
        }

        public void CheckName (NameConfig config, Location location, string name)
        {
            // An invalid name adds one error, carrying the validator's message, at the given
            // location.
            Result res = NameUtil.IsValidName (config, name);
            if (!res.Successful)
                AddError (res).At (location);
        }
    }
}
