/*
 * Builds a project that sets values on several model classes, saves it, and loads it back with the
 * database log on. An empty log and equal values show that nothing written was lost or left
 * unread. A second test saves a date-shaped string in two constants, one typed DateTime and one
 * not, and expects both back unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Commit;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.ScheduledEvents;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Storage
{
    /// <summary>
    /// Values the program sets, under the retention types the model classes give them, saved as the Saver
    /// does and read back as Loader30 reads them.
    /// </summary>
    public class KeptValuesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes its own temporary file and
        /// Dispose removes it.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public KeptValuesTests()
        {
            ModelerCoreFixture.Start();
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void ValuesTheProgramSetsSurviveSaveAndLoad()
        {
            const string query = "SELECT c.Name AS Name FROM Sales.Customer AS c";
            // These three values are checked after loading. DeploymentID is compared as 42L,
            // because boxed int 42 and boxed long 42 are not equal.
            var project = new Project { DeploymentID = 42, ModelVersion = "1.2", SprintrProjectName = "Sales app" };
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer", new Point(10, 20));
            module.DomainModel.AddEntity(customer);
            // Checked at load through Persistable being false.
            customer.SetPersistable(false);
            var dataSet = new DataSet(module, "DS_Customers");
            module.AddDocument(dataSet, false, false);
            ((OqlDataSetSource)dataSet.Source).Query = OqlQuery.FromString(query);
            var scheduledEvent = new ScheduledEvent(module, "SE_Nightly") { Documentation = "Runs at night." };
            module.AddDocument(scheduledEvent, false, false);
            var microflow = new Microflow(module, "ACT_Customer_Commit");
            module.AddDocument(microflow, false, false);
            var objects = microflow.ObjectCollection;
            // The Red background and the three commit flags are compared after loading.
            var activity = new ActionActivity(objects, new Point(300, 200), "Commit") { BackgroundColor = ActionActivityColor.Red };
            activity.Action = new CommitAction(activity) { WithEvents = false, CommitVariableName = "customer", RefreshInClient = true };
            objects.AddMicroFlowObject(activity);
            var end = new EndEvent(objects, new Point(500, 200)) { ReturnValue = MicroFlowExpression.FromString("true") };
            objects.AddMicroFlowObject(end);
            microflow.AddFlow(new SequenceFlow(microflow, activity, 1, end, 3));
            // All documents, the activity, the end event and the flow are in place before the
            // single save.
            Database.Create(path, project, null);

            // The log is read inside the callback, right after Load, so it holds only what loading
            // wrote.
            var log = "";
            var loaded = Database.Do(path, false, db =>
            {
                db.Log.Enabled = true;
                var result = db.Load<Project>(null, false);
                log = db.Log.ToString();
                return result;
            });

            // Every value in the file is read back (views for the runtime, like a flow's case value text, stay out).
            Assert.Equal("", log);

            Assert.Equal(new object[] { 42L, "1.2", "Sales app" }, new object[] { loaded.DeploymentID, loaded.ModelVersion, loaded.SprintrProjectName });
            var documents = ((Module)loaded.UserModules.Single()).Documents;
            Assert.False(((Module)loaded.UserModules.Single()).DomainModel.Entities.Single().Persistable);
            Assert.Equal(query, ((OqlDataSetSource)documents.OfType<DataSet>().Single().Source).Query.ToString());
            Assert.Equal("Runs at night.", documents.OfType<ScheduledEvent>().Single().Documentation);
            // The microflow has one activity and one end event, so each OfType lookup is expected
            // to find exactly one.
            var loadedObjects = documents.OfType<Microflow>().Single().ObjectCollection.Objects;
            var loadedActivity = loadedObjects.OfType<ActionActivity>().Single();
            var commit = (CommitAction)loadedActivity.Action;
            Assert.Equal(new object[] { false, "customer", true }, new object[] { commit.WithEvents, commit.CommitVariableName, commit.RefreshInClient });
            Assert.Equal(ActionActivityColor.Red, loadedActivity.BackgroundColor);
            // A new activity's caption follows its action until the user types one.
            Assert.True(loadedActivity.AutoGenerateCaption);
            // The return expression is compared by its text, "true".
            Assert.Equal("true", loadedObjects.OfType<EndEvent>().Single().ReturnValue.ToString());
        }

        [Fact]
        public void DateLikeStringsReadBackAsWritten()
        {
            // The value has the form of a date and time. It is stored once under the DateTime type
            // and once as plain text, to see that neither comes back reformatted.
            const string value = "2027-06-30T08:15:00";
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            module.AddDocument(new Constant(module, "Deadline") { DataType = DataType.DateTime, DefaultValue = value }, false, false);
            module.AddDocument(new Constant(module, "DeadlineText") { DefaultValue = value }, false, false);
            Database.Create(path, project, null);

            var loaded = Database.Do(path, false, db => db.Load<Project>(null, false));

            var constants = ((Module)loaded.UserModules.Single()).Documents.OfType<Constant>();
            // The constants are expected in the order they were added, each with the exact string
            // written.
            Assert.Equal(new[] { value, value }, constants.Select(c => c.DefaultValue));
        }
    }
}
