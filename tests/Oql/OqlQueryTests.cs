using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.TextEditor;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Tests.Oql
{
    /// <summary>
    /// An OQL query as a data set holds it: parsed by OqlQuery.FromString (the data set editor and
    /// the storage call it), bound to the data set's context by Postprocess and checked by the
    /// data set source's Check, against the module's domain model.
    /// </summary>
    public class OqlQueryTests
    {
        private readonly OqlDataSetSource source;

        public OqlQueryTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer");
            module.DomainModel.AddEntity(customer);
            customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
            customer.AddAttribute(new Attr(customer, "Age", AttributeType.Integer));
            var dataSet = new DataSet(module, "DS_Customers");
            module.AddDocument(dataSet, false, false);
            source = (OqlDataSetSource)dataSet.Source;
        }

        private int Errors(string text)
        {
            source.Query = OqlQuery.FromString(text);
            source.Postprocess();
            var problems = new Problems(new Usages());
            source.Check(problems);
            return problems.ErrorCount;
        }

        [Fact]
        public void ValidQueryParsesAndChecksClean()
        {
            const string text = "SELECT c.Name AS CustomerName FROM Sales.Customer AS c WHERE c.Name != 'x' ORDER BY c.Name";

            Assert.Equal(0, Errors(text));
            Assert.True(source.Query.IsValid);
            Assert.Equal(text, source.Query.ToString());
            Assert.Equal(new[] { "CustomerName" }, source.GetColumnNames());
        }

        [Fact]
        public void SyntaxErrorGivesAnInvalidQueryWithOneError()
        {
            const string text = "SELECT c.Name FROM Sales.Customer AS c WHERE";

            Assert.Equal(1, Errors(text));
            Assert.False(source.Query.IsValid);
            Assert.Equal(text, source.Query.ToString());
            Assert.Empty(source.GetColumnNames());
        }

        [Fact]
        public void UnknownEntityAndUnnamedColumnAreErrorsOfAValidQuery()
        {
            Assert.Equal(1, Errors("SELECT c.Name AS N FROM Sales.Client AS c"));
            Assert.True(source.Query.IsValid);
            Assert.Equal(1, Errors("SELECT c.Name + 'x' FROM Sales.Customer AS c"));
            Assert.Null(OqlQuery.FromString("  "));
        }

        [Fact]
        public void SumOfAStringColumnIsAnErrorAndOfAnIntegerColumnIsNot()
        {
            Assert.Equal(1, Errors("SELECT SUM(c.Name) AS Total FROM Sales.Customer AS c"));
            Assert.Equal(0, Errors("SELECT SUM(c.Age) AS Total FROM Sales.Customer AS c"));
        }
    
        /// <summary>
        /// The query editor of the data set editor: a text editor in the OQL language of the data
        /// set's context (DataSetEditor.RefreshQueryContext). The syntax error is marked on the
        /// token where the parse failed, an unknown attribute on its path, a valid query nowhere.
        /// </summary>
        [Fact]
        public void QueryEditorMarksTheErrorsAtTheirRanges()
        {
            using (var form = new Form())
            {
                var editor = new TextEditorControl();
                form.Controls.Add(editor);
                editor.SetLanguage(new OqlQueryLanguage(source.GetOqlQueryContext()));
                form.Show();
                var box = editor.Controls.OfType<RichTextBox>().Single();

                editor.Text = "SELECT c.Name AS N FROM Sales.Customer AS c WHERE c.Name = = 'x'";
                Application.DoEvents();
                Assert.Equal(new[] { 59 }, ErrorMarks.Of(box));

                editor.Text = "SELECT c.Nme AS N FROM Sales.Customer AS c";
                Application.DoEvents();
                Assert.Equal(Enumerable.Range(7, 5), ErrorMarks.Of(box));

                editor.Text = "SELECT c.Name AS N FROM Sales.Customer AS c WHERE c.Name = 'x'";
                Application.DoEvents();
                Assert.Empty(ErrorMarks.Of(box));
            }
        }
    }
}
