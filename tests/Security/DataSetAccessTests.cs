using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Security
{
    /// <summary>
    /// A module role's access to a data set as the data set access form shows it, and the bounds
    /// of a data set parameter's range as its dialog edits them.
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

        /// <summary>
        /// A fractional bound of a data set parameter's range, confirmed unchanged in its dialog
        /// under a culture with a decimal comma, keeps its value.
        /// </summary>
        [Fact]
        public void ARangeConfirmedUnchangedUnderADecimalCommaKeepsItsBounds()
        {
            ModelerCoreFixture.Start();
            var dataSet = new DataSet(new Module(new Project(), "Sales"), "Orders");
            var range = new DataSetNumericConstraint(new DataSetParameter(dataSet, "Amount", DataType.Float)) { Begin = "1.5", End = "10" };
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var form = new RangeConstraintForm(range))
                {
                    form.Show();
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal("1.5 to 10", range.ToString());
        }
    }
}
