namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Lua;
    using System.Lua.Serialization;

    /// <summary>
    /// A small class that the example writes to Lua text and reads back.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the time of creation.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item is active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the scores.
        /// </summary>
        public double[] Scores { get; set; }

        /// <summary>
        /// Gets or sets the stock by place.
        /// </summary>
        public Dictionary<string, int> Stock { get; set; }

        /// <summary>
        /// Gets or sets a note that is not written.
        /// </summary>
        [LuaIgnore]
        public string Note { get; set; }
    }

    /// <summary>
    /// Writes an object to Lua text, prints it, reads it back and prints the values.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        public static void Main()
        {
            var item = new Item
            {
                Name = "Grüße",
                Count = 3,
                Created = new DateTime(2024, 5, 1, 12, 30, 0),
                Active = true,
                Scores = new[] { 1.5, 2.25 },
                Stock = new Dictionary<string, int> { { "north", 4 }, { "south", 7 } },
                Note = "not written",
            };

            var text = new StringWriter();
            using (var writer = LuaWriter.Create(text))
            {
                LuaSerializer.Serialize(writer, "item", item);
                Console.Write(text.ToString());
            }

            using (var reader = LuaReader.Create(text.ToString()))
            {
                var read = LuaSerializer.Deserialize<Item>(reader, "item");
                Console.WriteLine("Name: " + read.Name);
                Console.WriteLine("Count: " + read.Count);
                Console.WriteLine("Created: " + read.Created.ToString("s"));
                Console.WriteLine("Active: " + read.Active);
                Console.WriteLine("Scores: " + string.Join(", ", read.Scores));
                foreach (var stock in read.Stock)
                {
                    Console.WriteLine("Stock[" + stock.Key + "]: " + stock.Value);
                }

                Console.WriteLine("Note: " + read.Note);
            }
        }
    }
}
