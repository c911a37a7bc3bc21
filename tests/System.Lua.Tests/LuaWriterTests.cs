/*
 * Drives LuaWriter call by call and checks the Lua text it produces. The tests cover literals of
 * each kind and positional, indexed and named table fields. They also cover the quoting of strings
 * that must come back unchanged through LuaReader, and the rejection of a field name that is
 * neither an int nor a string.
 */
namespace System.Lua.Tests
{
    using System.Globalization;
    using System.IO;
    using Xunit;

    public class LuaWriterTests
    {
        /// <summary>
        /// Runs the given writer calls against a fresh StringWriter and returns everything written.
        /// </summary>
        private static string Write(Action<LuaWriter> write)
        {
            // A writer whose culture writes "1,5" must still get Lua's "1.5".
            var text = new StringWriter(CultureInfo.GetCultureInfo("de-DE"));
            write(LuaWriter.Create(text));
            return text.ToString();
        }

        [Fact]
        public void WritesLiteralsAndTable()
        {
            string lua = Write(writer =>
            {
                writer.WriteStartAssignment("t");
                writer.WriteStartTable();
                // null is written as nil, and a DateTime as seconds from the Unix epoch, so one
                // day gives 86400. The other values are written as Lua literals.
                foreach (object value in new object[] { null, 42, 1.5, true, new DateTime(1970, 1, 2), "abc" })
                {
                    writer.WriteStartTableField();
                    writer.WriteLiteralExpression(value);
                    writer.WriteEndTableField();
                }

                // An integer field name becomes a bracketed key such as [7], and a string name
                // becomes a bare name = field. Every field ends with a comma.
                writer.WriteStartTableField(7);
                writer.WriteLiteralExpression(false);
                writer.WriteEndTableField();
                writer.WriteStartTableField("name");
                writer.WriteLiteralExpression("x");
                writer.WriteEndTableField();
                writer.WriteEndTable();
                writer.WriteEndAssignment();
            });

            Assert.Equal(
                "t = { nil, 42, 1.5, true, 86400, \"abc\", [7] = false, name = \"x\", }" + Environment.NewLine,
                lua);
        }

        [Fact]
        public void WritesStringsAndFieldNamesThatReadBackUnchanged()
        {
            // A string holding a double quote is written in long-bracket form rather than escaped.
            Assert.Equal("[[say \"hi\"]]", Write(writer => writer.WriteLiteralExpression("say \"hi\"")));
            // These hold closing brackets, a backslash, leading newlines (which Lua drops right
            // after an opening long bracket), a space and the keyword end. None of them can be a
            // bare name or sit in a fixed [[ ]] level unchanged. None contains a dot, which the
            // reader path would split on.
            var strings = new[] { "say \"hi\"", "a\n]]]]b", "c:\\]", "\nx]=", "a b", "end" };
            string lua = Write(writer =>
            {
                writer.WriteStartAssignment("t");
                writer.WriteStartTable();
                foreach (string value in strings)
                {
                    writer.WriteStartTableField(value);
                    writer.WriteLiteralExpression(value);
                    writer.WriteEndTableField();
                }

                writer.WriteEndTable();
                writer.WriteEndAssignment();
            });

            using (var reader = LuaReader.Create(lua))
            {
                foreach (string value in strings)
                {
                    // Each string is both the field name and its value, so one lookup checks both
                    // ways of writing it.
                    Assert.Equal(value, reader["t." + value]);
                }
            }
        }

        [Fact]
        public void RejectsFieldNameThatIsNeitherIntNorString()
        {
            // 1.5 is a double, neither an int index nor a string.
            var ex = Assert.Throws<ArgumentException>(
                () => Write(writer => writer.WriteStartTableField(1.5)));
            Assert.StartsWith("A table field name must be an integer index or a string.", ex.Message);
        }
    }
}
