/*
 * Checks that LuaReader runs a Lua chunk and exposes its globals by dotted path. It also checks
 * that a chunk which fails to parse, or which calls os.execute, raises CouldNotInterpretException
 * when the reader is created.
 */
namespace System.Lua.Tests
{
    using System.IO;
    using Xunit;

    public class LuaReaderTests
    {
        [Fact]
        public void ReadsVariablesOfChunk()
        {
            using (var reader = LuaReader.Create(new StringReader("a = 1 t = { x = 'y', n = { m = true } }")))
            {
                // Lua numbers come back as double, so the integer 1 is compared as 1.0.
                Assert.Equal(1.0, reader["a"]);
                Assert.Equal("y", reader["t.x"]);
                Assert.Equal(true, reader["t.n.m"]);
                // A missing table in the middle of the path gives null rather than an exception.
                Assert.Null(reader["t.missing.x"]);
                Assert.True(reader.IsVariableDefined("t.n"));
                Assert.False(reader.IsVariableDefined("b"));
                // Only the two globals the chunk assigns, a and t, are counted.
                Assert.Equal(2, reader.VariableCount);
            }

            using (var reader = LuaReader.Create())
            {
                Assert.Equal(0, reader.VariableCount);
            }
        }

        [Theory]
        [InlineData("a = = 1")]
        [InlineData("os.execute('true')")]
        public void ThrowsCouldNotInterpretOnBadOrSandboxedChunk(string chunk)
        {
            var ex = Assert.Throws<CouldNotInterpretException>(() => LuaReader.Create(chunk));
            Assert.Equal("The Lua chunk could not be interpreted.", ex.Message);
        }
    }
}
