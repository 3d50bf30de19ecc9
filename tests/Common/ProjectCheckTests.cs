using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Common
{
    /// <summary>
    /// The project check that the Error List runs (ProjectUtil.Check, as BackgroundChecker does)
    /// reports the problems of the documents themselves: a microflow with a log message that has no
    /// log node and a microflow call that calls no microflow, an enumeration without values.
    /// </summary>
    public class ProjectCheckTests
    {
        /// <summary>
        /// Adds the action as the Toolbox's tool makes it and drops it onto the microflow's flow at the
        /// location, as the microflow editor does.
        /// </summary>
        internal static void Drop(Microflow microflow, string tool, Point location)
        {
            var activity = (MicroFlowObject)ActionActivity.GetTools(microflow).SelectMany(c => c.Tools)
                .Single(t => t.Caption == tool).CreateObject();
            microflow.ObjectCollection.AddMicroFlowObject(activity, location);
            var flow = (SequenceFlow)microflow.FindFlowAt(Util.GetRectangle(location, activity.Size));
            flow.InsertFlowObject(location, activity);
        }

        [Fact]
        public void TheProjectCheckReportsTheProblemsOfTheDocuments()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var microflow = new Microflow(module, "ACT_Order_Log");
            module.AddDocument(microflow, false, false);
            microflow.Init();
            Drop(microflow, "Log message", new Point(300, 200));
            Drop(microflow, "Microflow call", new Point(500, 200));
            var enumeration = new Enumeration(module, "OrderStatus");
            module.AddDocument(enumeration, false, false);

            var problems = ProjectUtil.Check(project);

            // A new Project() also asks to be converted (at no document): that check is not the point here.
            var errors = problems.GetAllProblems().Where(p => p.Severity == ProblemSeverity.Error && p.Locations.Any(l => l is DocumentLocation))
                .Select(p => p.Message + " @ " + p.Locations[0].GetDocumentText());
            Assert.Equal(new[]
            {
                "Log node not specified. @ Microflow 'ACT_Order_Log'",
                "No microflow selected. @ Microflow 'ACT_Order_Log'",
                "Missing enumeration values. @ Enumeration 'OrderStatus'"
            }, errors);
        }

        [Fact]
        public void AFloatConstantWithADotPassesOnAMachineWithADecimalComma()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var constant = new Constant(module, "TaxRate") { DataType = DataType.Float, DefaultValue = "1.5" };
            module.AddDocument(constant, false, false);
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var problems = new Problems(null);
                constant.Check(problems);
                Assert.Empty(problems.GetAllProblems().Select(p => p.Message));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
