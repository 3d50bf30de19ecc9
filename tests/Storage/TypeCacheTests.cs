/*
 * Declares a small model interface and class, with one property under each retention type. It
 * builds a TypeCache over this test assembly and checks three things. Stored names, current and
 * old, must map back to the class. Each storage selection must return the properties its retention
 * rules allow. A converter made from attributed methods must round-trip a value.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Caches;

namespace Zenranix.Modeler.Tests.Storage
{
    public class TypeCacheTests
    {
        [ModelInterface("Test", "Shape")]
        public interface IShape : IStorageObject
        {
            [ModelProperty("Name", RetentionType.Modifiable)]
            string Name { get; set; }
        }

        /// <summary>
        /// The old qualified name "Test$Shape" is the same as the interface's model name. The test
        /// expects it to resolve to this class.
        /// </summary>
        [ModelClass("Test", "ShapeImpl", OldQualifiedNames = new[] { "Test$Shape" })]
        public class Shape : StorageObject, IShape
        {
            // Name carries no attribute here; its storage attribute is on the interface. The test
            // expects it listed after the class's own properties in every selection.
            public string Name { get; set; }

            [ModelProperty("Points", RetentionType.Exposed)]
            public List<string> Points { get; set; }

            [ModelProperty("QualifiedName", RetentionType.Getter)]
            public string QualifiedName { get { return "T." + Name; } }

            [ModelProperty("Size", RetentionType.Runtime)]
            public int Size { get { return 1; } }

            [ModelProperty("Colour", RetentionType.LoadOnly)]
            public string OldColour { get; set; }
        }

        private static TypeCache Create()
        {
            // No extra converters are given, so only the types in this assembly are known.
            return new TypeCache(new[] { typeof(TypeCacheTests).Assembly }, new StorageTypeConverter[0]);
        }

        [Fact]
        public void StoredNamesStandForTheClass()
        {
            var cache = Create();
            Assert.Same(typeof(Shape), cache.GetCachedType("Test$ShapeImpl").Type);
            Assert.Same(typeof(Shape), cache.GetCachedType("Test$Shape").Type);
            Assert.True(cache.HasType(typeof(IShape)));
        }

        [Fact]
        public void RetentionDecidesWhatTheProjectFileKeeps()
        {
            var shape = Create().GetCachedType(typeof(Shape));
            var written = shape.GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true).Select(p => p.Name);
            var read = shape.GetProperties(StoragePropertyType.Persistent, StorageMoment.Design, true).Select(p => p.Name);
            var runtime = shape.GetProperties(StoragePropertyType.Stored, StorageMoment.Runtime, true).Select(p => p.Name);
            // Design saves keep Modifiable and Exposed; Persistent reads add LoadOnly "Colour";
            // runtime adds Getter and Runtime but not LoadOnly. Colour is listed under its stored
            // name, not OldColour.
            Assert.Equal(new[] { "Points", "Name" }, written);
            Assert.Equal(new[] { "Points", "Colour", "Name" }, read);
            Assert.Equal(new[] { "Points", "QualifiedName", "Size", "Name" }, runtime);
            Assert.True(shape.GetProperties(StoragePropertyType.All, StorageMoment.Design, true).Single(p => p.Name == "Points").IsList);
        }

        public class Code
        {
            public Code(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }

            [FromStorage]
            public static Code Parse(string text)
            {
                // Substring(1) removes the "#" that ToStorage adds; an empty string would throw.
                return new Code(text.Substring(1));
            }

            [ToStorage]
            public string ToStorage()
            {
                return "#" + Text;
            }
        }

        [Fact]
        public void ConverterUsesTheMarkedMethods()
        {
            var converter = StorageTypeConverter.Create<Code>();
            Assert.Equal("#abc", converter.ToStorage(new Code("abc")));
            // The converter passes "#abc" to Parse, which returns a Code whose Text is "abc".
            Assert.Equal("abc", ((Code)converter.FromStorage("#abc", null)).Text);
        }
    }
}
