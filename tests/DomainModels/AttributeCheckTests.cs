/*
 * Each test builds a fresh project with a Sales module whose domain model holds an Order entity,
 * then checks one attribute case: Check reporting a calculated attribute with no microflow, a path
 * config that requires steps rejecting a path built from the attribute alone, and the display text
 * of an enumeration attribute with no enumeration.
 */
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.DomainModels.Paths.AttributePathConfig;
using Zenranix.Modeler.DomainModels.Paths.EntityPathConfig;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.DomainModels
{
    /// <summary>
    /// An attribute as the domain model editor shows and checks it.
    /// </summary>
    public class AttributeCheckTests
    {
        private readonly Entity order;

        /// <summary>
        /// xUnit makes a new instance for each test, so no test sees attributes another test added
        /// to Order.
        /// </summary>
        public AttributeCheckTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            order = new Entity(module.DomainModel, "Order");
            module.DomainModel.AddEntity(order);
        }

        [Fact]
        public void CalculatedAttributeWithoutAMicroflowIsReportedByTheCheck()
        {
            var total = new Attr(order, "Total", AttributeType.Float);
            order.AddAttribute(total);
            // As the property grid's "Calculated" choice sets it before a microflow is selected.
            total.Value = new CalculatedValue(total, null, true);
            var problems = new Problems(new Usages());

            total.Check(problems);

            Assert.Contains("No microflow selected.", problems.GetAllProblems().Select(p => p.Message));
        }

        [Fact]
        public void AttributePathWithoutStepsFailsAConfigThatRequiresSteps()
        {
            var total = new Attr(order, "Total", AttributeType.Float);
            order.AddAttribute(total);
            var config = new LegacyAttributePathConfig { RequireSteps = true };

            // The path is made from the attribute alone, the case the test names as having no
            // steps.
            Assert.Equal(EntityPathConfigUtil.CHECK_REQUIRE_STEPS_ERROR_MESSAGE, config.Check(new AttributePath(total), (IEntity)order).ErrorMessage);
        }

        [Fact]
        public void EnumerationAttributeWithoutAnEnumerationIsShownWithItsType()
        {
            // The attribute is never added to Order; its text still names the Enumeration type,
            // with empty quotes for the unset enumeration.
            var status = new Attr(order, "Status", AttributeType.Enum);

            Assert.Equal("Status (Enumeration '')", status.ToString());
        }
    }
}
