/*
 * Checks that ToPropertyDictionary maps each readable property's name to its value.
 */
using Extensions.Entity;
using Xunit;

namespace ValneTia.Tests
{
    public class ObjectExtensionsTests
    {
        private class Sample
        {
            public int Id { get; set; } = 7;
            public string Name { get; set; } = "ann";
            public string WriteOnly { set { } }
            public int this[int index] { get { return index; } }
        }

        [Fact]
        public void readablePropertiesAreListedAndIndexersSkipped()
        {
            var properties = new Sample().ToPropertyDictionary();

            // Two entries: the write-only property and the indexer are left out.
            Assert.Equal(2, properties.Count);
            Assert.Equal(7, properties["Id"]);
            Assert.Equal("ann", properties["Name"]);
        }
    }
}
