using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Security
{
    /// <summary>
    /// A module role's access to a data set as the data set access form shows it.
    /// </summary>
    public class DataSetAccessTests
    {
        [Fact]
        public void ParametersOfTheSameNameShareOneAccessEntry()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var dataSet = new DataSet(module, "Orders");
            dataSet.Parameters.Add(new DataSetParameter(dataSet, "Year", DataType.Integer));
            dataSet.Parameters.Add(new DataSetParameter(dataSet, "Year", DataType.Integer));
            dataSet.Parameters.Add(new DataSetParameter(dataSet, "Region", DataType.String));
            var access = new DataSetModuleRoleAccess(dataSet.DataSetAccess, new ModuleRoleIdentifier(new ModuleIdentifier("Sales"), "User"));
            // As each opening of the data set access form keeps the entries up to date.
            access.UpdateModel();
            access.UpdateModel();

            Assert.Equal(AccessLevel.Full, access.GetAccessLevel());
        }
    }
}
