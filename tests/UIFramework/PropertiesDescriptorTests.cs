/*
 * Exposes a plain object to the Properties view through a form spec and checks what that view
 * sees. ElementGridSpec reads and writes Element through lambdas. PropertiesObjectFromFormSpec
 * wraps the spec, and PropertiesDescriptor turns each field into a PropertyDescriptor named by its
 * caption and grouped under its group box. Writes go through the descriptor's callback, which here
 * ends each saved change with AfterCommit.
 */
using System.ComponentModel;
using Xunit;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.UIFramework.PropertyGrid;

namespace Zenranix.Modeler.Tests.UIFramework
{
    public class PropertiesDescriptorTests
    {
        /// <summary>
        /// Holds the values the spec reads and writes. Persistable starts at true, which equals the
        /// default declared in the spec, so it starts out as a value that would not be serialized.
        /// </summary>
        private class Element
        {
            public string Name = "Order";
            public bool Persistable = true;
        }

        private class ElementGridSpec : DefaultGridSpec
        {
            private readonly Element element;

            public ElementGridSpec(Element element)
            {
                this.element = element;
            }

            public override string Title
            {
                get { return "Element"; }
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                GroupBoxSpec common = grp.AddGroupBox("Common");
                // Name is given a getter and no setter, so its property is expected to be
                // read-only. MakeDefaultProperty makes it the property that GetDefaultProperty
                // returns.
                common.AddTextBox("Name").Get(() => element.Name).MakeDefaultProperty();
                // The bool is shown through the "Yes" and "No" captions, so true converts to
                // "Yes". DefaultValue(true) is the value ShouldSerializeValue compares against.
                common.AddRadioButtonsBool("Persistable", "Yes", "No")
                    .Get(() => element.Persistable)
                    .Set(v => element.Persistable = v)
                    .DefaultValue(true);
            }
        }

        [Fact]
        public void FieldsBecomePropertiesWithTheirCategoryCaptionsAndDefaults()
        {
            var element = new Element();
            var written = new PropertiesObjectFromFormSpec(new ElementGridSpec(element), null);
            // As the Properties view sets a value: a change that is saved is followed by AfterCommit.
            var descriptor = new PropertiesDescriptor(written, (info, value) =>
            {
                // SetValue writes through the spec's Set lambda into element; AfterCommit follows,
                // as the Properties view does after a saved change.
                info.SetValue(value);
                written.AfterCommit();
            });

            PropertyDescriptorCollection properties = descriptor.GetProperties();
            PropertyDescriptor name = properties["Name"];
            PropertyDescriptor persistable = properties["Persistable"];
            Assert.Equal("Common", name.Category);
            Assert.True(name.IsReadOnly);
            Assert.Equal("Name", descriptor.GetDefaultProperty().Name);

            // element.Persistable is still true, so the converter gives "Yes". Because it equals
            // the default, ShouldSerializeValue is false.
            Assert.Equal("Yes", persistable.Converter.ConvertToString(persistable.GetValue(descriptor)));
            Assert.False(persistable.ShouldSerializeValue(descriptor));
            // "No" converts back to false, which reaches element.Persistable through the callback.
            // The value now differs from the default, so ShouldSerializeValue turns true.
            persistable.SetValue(descriptor, persistable.Converter.ConvertFromString("No"));
            Assert.False(element.Persistable);
            Assert.True(persistable.ShouldSerializeValue(descriptor));
        }
    }
}
