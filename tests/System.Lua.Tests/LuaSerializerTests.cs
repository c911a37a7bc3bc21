namespace System.Lua.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Lua.Serialization;
    using Xunit;

    public class LuaSerializerTests
    {
        public class Part
        {
            public string Name { get; set; }

            public int[] Sizes { get; set; }

            public Dictionary<string, int> Stock { get; set; }

            public DateTime Made { get; set; }

            public Part Inner { get; set; }

            [LuaIgnore]
            public string Hidden { get; set; }
        }

        private static Part NewPart()
        {
            return new Part
            {
                Name = "Grüße",
                Sizes = new[] { 3, 4 },
                Stock = new Dictionary<string, int> { { "a", 1 } },
                Made = new DateTime(1970, 1, 1, 0, 1, 0),
                Inner = new Part { Name = "in" },
                Hidden = "h",
            };
        }

        private static string Serialize(object value)
        {
            var text = new StringWriter();
            LuaSerializer.Serialize(LuaWriter.Create(text), "p", value);
            return text.ToString();
        }

        [Fact]
        public void SerializesObjectGraphAsOneAssignment()
        {
            Assert.Equal(
                "p = { Name = \"Grüße\", Sizes = { 3, 4, }, Stock = { a = 1, }, Made = 60, "
                + "Inner = { Name = \"in\", Made = -62135596800, }, }" + Environment.NewLine,
                Serialize(NewPart()));
        }

        [Fact]
        public void DeserializesWhatSerializeWrote()
        {
            using (var reader = LuaReader.Create(Serialize(NewPart())))
            {
                var part = LuaSerializer.Deserialize<Part>(reader, "p");
                Assert.Equal("Grüße", part.Name);
                Assert.Equal(new[] { 3, 4 }, part.Sizes);
                Assert.Equal(1, part.Stock["a"]);
                Assert.Equal(new DateTime(1970, 1, 1, 0, 1, 0), part.Made);
                Assert.Equal("in", part.Inner.Name);
                Assert.Null(part.Hidden);
            }
        }

        [Fact]
        public void RejectsLuaValueThatFitsNoTargetType()
        {
            using (var reader = LuaReader.Create("b = true t = { 1 }"))
            {
                var ex = Assert.Throws<ArgumentException>(() => LuaSerializer.Deserialize<int>(reader, "b"));
                Assert.StartsWith("The Lua value cannot be converted to the target type.", ex.Message);
                Assert.Throws<ArgumentException>(() => LuaSerializer.Deserialize<int>(reader, "t"));
            }
        }
    }
}
