/*
 * Checks how Description names objects. The type part comes from a UIName attribute or from a
 * registered name. The name part comes from INamedObject.Name or from a member marked
 * UINameProperty. Flags choose lower case, quotes and an indefinite article. Enum captions come
 * from a Description attribute, or otherwise from the member name split at its capitals.
 */
using System.ComponentModel;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // How objects are named in messages and titles: "Microflow 'Process'", "an entity ...".
    public class DescriptionTests
    {
        [UIName("User role")]
        private class Role : INamedObject
        {
            public string Name
            {
                get { return "Administrator"; }
            }
        }

        /// <summary>
        /// Does not implement INamedObject, so the name is read from the member marked
        /// UINameProperty.
        /// </summary>
        private class ScheduledEvent
        {
            [UINameProperty]
            public string FullName
            {
                get { return "MyModule.Nightly"; }
            }
        }

        private class Page
        {
        }

        private enum DeleteBehavior
        {
            DeleteMeButKeepReferences,
            [Description("Delete me and references")]
            DeleteMeAndReferences
        }

        [Fact]
        public void TypeAndNameFollowTheUINamesAndTheRequestedForm()
        {
            Assert.Equal("User role Administrator", Description.TypeAndName(new Role()));
            // The two positional flags are lower case, then quotes: (true, true) lower-cases the
            // type and quotes the name, while (false, true) below only quotes it.
            Assert.Equal("user role 'Administrator'", new Role().TypeAndName(true, true));
            Assert.Equal("a user role Administrator", Description.TypeAndName(new Role(), lowerCase: true, withIndefiniteArticle: true));
            Assert.Equal("Scheduled event 'MyModule.Nightly'", Description.TypeAndName(new ScheduledEvent(), false, true));

            // The upper-case and lower-case names are registered separately; Type with lowerCase
            // true returns the second one.
            Description.RegisterTypeName(typeof(Page), false, "Web page");
            Description.RegisterTypeName(typeof(Page), true, "web page");
            Assert.Equal("web page", Description.Type(typeof(Page), true));
        }

        [Fact]
        public void EnumCaptionsComeFromTheDescriptionOrTheSplitName()
        {
            // This member has no Description, so its caption is the name split at its capitals,
            // with every word after the first lower-cased.
            Assert.Equal("Delete me but keep references", DeleteBehavior.DeleteMeButKeepReferences.GetCaption());
            // FromEnum maps captions to values in both directions, using the same captions as
            // GetCaption.
            var list = KeyValueList<DeleteBehavior>.FromEnum();
            Assert.Equal(DeleteBehavior.DeleteMeAndReferences, list["Delete me and references"]);
            Assert.Equal("Delete me and references", list.FindKey(DeleteBehavior.DeleteMeAndReferences));
        }
    }
}
