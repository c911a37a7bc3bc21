/*
 * Checks that LuaSerializer writes an object as a single assignment of a nested table literal, and
 * that LuaReader and Deserialize read it back by dotted path. The tests pin the exact text for a
 * class graph. They check which members are left out (nulls, LuaIgnore members) and how value
 * types, lists and dates are stored. They also check that a Lua value fitting no target type gives
 * ArgumentException.
 */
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

        public enum Shade
        {
            Light,
            Dark,
        }

        public struct Spot
        {
            public int X { get; set; }
        }

        public class Mixed
        {
            public Shade Shade { get; set; }

            public decimal Price { get; set; }

            public Spot Spot { get; set; }

            public DateTime Local { get; set; }

            public string[] Names { get; set; }

            public Dictionary<string, string> Notes { get; set; }

            public List<int> List { get; set; }

            public string this[int index]
            {
                get { return this.Names[index]; }
            }
        }

        /// <summary>
        /// Inner leaves Sizes, Stock, Inner and Made at their defaults, which shows how null
        /// members and a default DateTime are written.
        /// </summary>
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

        /// <summary>
        /// Writes the value under the global name p, so every test reads it back through paths that
        /// start with p.
        /// </summary>
        private static string Serialize(object value)
        {
            var text = new StringWriter();
            LuaSerializer.Serialize(LuaWriter.Create(text), "p", value);
            return text.ToString();
        }

        [Fact]
        public void SerializesObjectGraphAsOneAssignment()
        {
            // Fields follow the property order, with a comma after each. Hidden and Inner's null
            // members are absent. Made is stored as seconds from the Unix epoch: one minute after
            // it gives 60, and Inner's unset default DateTime gives -62135596800.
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
                // Hidden carries LuaIgnore, so it was never written and stays null after reading.
                Assert.Null(part.Hidden);
            }
        }

        [Fact]
        public void SerializesValueTypesNullsListsAndClassesWithIndexer()
        {
            var mixed = new Mixed
            {
                Shade = Shade.Dark,
                Price = 1.5m,
                Spot = new Spot { X = 2 },
                Local = new DateTime(1970, 1, 1, 0, 1, 0, DateTimeKind.Utc).ToLocalTime(),
                Names = new[] { "a", null },
                Notes = new Dictionary<string, string> { { "k", null } },
                List = new List<int> { 3, 4 },
            };
            using (var reader = LuaReader.Create(Serialize(mixed)))
            {
                // The enum and the decimal round-trip to their own types through Deserialize.
                Assert.Equal(Shade.Dark, LuaSerializer.Deserialize<Shade>(reader, "p.Shade"));
                Assert.Equal(1.5m, LuaSerializer.Deserialize<decimal>(reader, "p.Price"));
                // The struct Spot is written as a nested table, read here raw as the Lua number
                // 2.0.
                Assert.Equal(2.0, reader["p.Spot.X"]);
                // Local is one minute past the epoch expressed in local time, yet it is stored as
                // 60, so it is converted to UTC before the seconds are counted.
                Assert.Equal(60.0, reader["p.Local"]);
                // The null element is written as nil, so only "a" reads back.
                Assert.Equal(new[] { "a" }, LuaSerializer.Deserialize<string[]>(reader, "p.Names"));
                // A dictionary whose only value is null still produces a defined table.
                Assert.True(reader.IsVariableDefined("p.Notes"));
                // List<int> is written as a plain array, so it reads back as int[].
                Assert.Equal(new[] { 3, 4 }, LuaSerializer.Deserialize<int[]>(reader, "p.List"));
            }
        }

        [Fact]
        public void RejectsLuaValueThatFitsNoTargetType()
        {
            using (var reader = LuaReader.Create("b = true t = { 1 }"))
            {
                // A boolean and a table are both rejected as int with the same exception type.
                var ex = Assert.Throws<ArgumentException>(() => LuaSerializer.Deserialize<int>(reader, "b"));
                Assert.StartsWith("The Lua value cannot be converted to the target type.", ex.Message);
                Assert.Throws<ArgumentException>(() => LuaSerializer.Deserialize<int>(reader, "t"));
            }
        }
    }
}
