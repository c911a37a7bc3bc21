namespace System.Lua
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Lua.Converters;
    using System.Text.RegularExpressions;

    /// <summary>
    /// LuaWriter controls the writing process of Lua representation.
    /// </summary>
    public sealed class LuaWriter : IDisposable
    {
        private const string nilExpression = "nil";
        private const string longBracketStringLiteralFormat = "[{1}[{0}]{1}]";
        private const string doubleQuoteStringLiteralFormat = "\"{0}\"";
        private const string closingBracket = "]";
        private const char equalsSign = '=';

        // Get the strings that require the long bracket string literal.
        private static readonly string[] NeedsLongBracket =
            new[] { "\r", "\n", "\"", "\\" };

        // Literal types.
        private static readonly Type[] LiteralTypes =
            new[]
            {
                typeof(byte),
                typeof(short),
                typeof(int),
                typeof(long),
                typeof(float),
                typeof(double),
            };

        // Lua names, and the keywords that cannot be names.
        private static readonly Regex Name = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");
        /// <summary>
        /// A field name that equals one of these is written as a bracketed string index instead of
        /// a bare name.
        /// </summary>
        private static readonly string[] Keywords =
            new[]
            {
                "and", "break", "do", "else", "elseif", "end", "false", "for", "function", "goto", "if", "in",
                "local", "nil", "not", "or", "repeat", "return", "then", "true", "until", "while",
            };

        private TextWriter textWriter;

        private LuaWriter(TextWriter textWriter)
        {
            if (textWriter == null)
            {
                throw new ArgumentNullException("textWriter");
            }

            // The writer takes ownership: Dispose also disposes this text writer.
            this.textWriter = textWriter;
        }

        /// <summary>
        /// Creates an <see cref="LuaWriter"/> instance using the specified text writer.
        /// </summary>
        /// <param name="textWriter">The text writer that writes the Lua chunk.</param>
        /// <returns>
        /// An <see cref="LuaWriter"/> instance.
        /// </returns>
        public static LuaWriter Create(TextWriter textWriter)
        {
            if (textWriter == null)
            {
                throw new ArgumentNullException("textWriter");
            }

            return new LuaWriter(textWriter);
        }

        /// <summary>
        /// Marks the beginning of the Lua assignment statement.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public void WriteStartAssignment(string variableName)
        {
            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            // Write variableName (like non-local global.var or local var) as javascript-like identifier.
            this.Write(string.Format(CultureInfo.InvariantCulture, "{0} = ", variableName));
        }

        /// <summary>
        /// Writes the Lua literal expression.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <remarks>
        /// Writes <c>nil</c> if the value is <c>null</c>.
        /// </remarks>
        public void WriteLiteralExpression(object value)
        {
            if (value == null)
            {
                this.Write(nilExpression);
                return;
            }

            Type type = value.GetType();
            if (LiteralTypes.Contains(type))
            {
                // Invariant culture keeps the decimal point, so 0.5 is written "0.5" on every
                // system.
                this.Write(string.Format(CultureInfo.InvariantCulture, "{0}", value));
                return;
            }

            var converter = LuaTypeDescriptor.GetConverter(value);
            if (converter != null)
            {
                // The Boolean and DateTime converters give bare Lua tokens; text from any other
                // converter is quoted below.
                string valueAsString = converter.ConvertToString(value);
                if (converter.ReturnsLiteral)
                {
                    this.Write(valueAsString);
                }
                else
                {
                    this.WriteStringLiteralExpression(valueAsString);
                }

                return;
            }

            throw new ArgumentException(Strings.ValueTypeConverterMissing, "value");
        }

        private void WriteStringLiteralExpression(string value)
        {
            // The double-quoted form writes the text without escapes, so text holding a line
            // break, a quote or a backslash switches to long brackets, which take their content
            // literally. An empty value holds none of these, so value[0] below is never read for
            // it.
            bool canUseLongBracket = value.ContainsAny(NeedsLongBracket);
            string level = string.Empty;

            // If there is "]]" in stream, or it ends with "]", it would close the string, so the level ("[=[", "]=]") is raised.
            while (canUseLongBracket && (value + closingBracket).Contains(closingBracket + level + closingBracket))
            {
                // Each pass tests a longer closing sequence, so the loop ends. Example: "a]]b\n"
                // contains "]]" but not "]=]", so it is written as [=[a]]b\n]=].
                level += equalsSign;
            }

            // Lua skips a newline that follows the opening bracket, so a leading newline is written twice.
            if (canUseLongBracket && (value[0] == '\r' || value[0] == '\n'))
            {
                // Example: "\nabc" becomes "\n\nabc", and Lua drops the first newline when reading
                // it.
                value = value[0] + value;
            }

            // Write ["[" level "[" Stream "]" level "]"]
            this.Write(string.Format(
                CultureInfo.InvariantCulture,
                canUseLongBracket ? longBracketStringLiteralFormat : doubleQuoteStringLiteralFormat,
                value,
                level));
        }

        /// <summary>
        /// Marks the end of the Lua assignment statement.
        /// </summary>
        public void WriteEndAssignment()
        {
            this.WriteLine();
        }

        /// <summary>
        /// Marks the beginning of the Lua table block.
        /// </summary>
        public void WriteStartTable()
        {
            // Every field ends with ", ", so a table reads { a = 1, b = 2, }; Lua accepts the
            // trailing separator.
            this.Write("{ ");
        }

        /// <summary>
        /// Marks the beginning of the Lua table's unindexed field block.
        /// </summary>
        public void WriteStartTableField()
        {
            this.WriteStartTableField(null);
        }

        /// <summary>
        /// Marks the beginning of the Lua table's field block using the specified index or field name.
        /// </summary>
        /// <param name="fieldName">
        /// Name of the field. The field can be either 
        /// integer index for indexed table or string index for table literal notation.
        /// </param>
        /// <remarks>Nothing happens if the <paramref name="fieldName"/> is <c>null</c>.</remarks>
        public void WriteStartTableField(object fieldName)
        {
            if (fieldName == null)
            {
                // Without a key the field is positional; Lua numbers such fields 1, 2, 3 in the
                // order written.
                return;
            }

            Type type = fieldName.GetType();
            if (type != typeof(int) && type != typeof(string))
            {
                throw new ArgumentException(Strings.OnlyFieldExpressionAndFieldNamesAllowed, "fieldName");
            }

            if (type == typeof(int))
            {
                // Example: 3 writes "[3] = " and -1 writes "[-1] = ".
                this.Write(string.Format(CultureInfo.InvariantCulture, "[{0}] = ", fieldName));
            }

            // Only an ASCII name that is not a keyword is written bare, as in "width = "; "end"
            // and "my key" become [ "end" ] = and [ "my key" ] = .
            if (type == typeof(string) && Name.IsMatch((string)fieldName) && !Keywords.Contains((string)fieldName))
            {
                this.Write(string.Format(CultureInfo.InvariantCulture, "{0} = ", fieldName));
            }
            else if (type == typeof(string))
            {
                // A field name that is not a Lua name is written as a string index.
                this.Write("[ ");
                this.WriteStringLiteralExpression((string)fieldName);
                this.Write(" ] = ");
            }
        }

        /// <summary>
        /// Marks the end of the Lua table's field block.
        /// </summary>
        public void WriteEndTableField()
        {
            this.Write(", ");
        }

        /// <summary>
        /// Marks the end of the Lua table block.
        /// </summary>
        public void WriteEndTable()
        {
            this.Write("}");
        }

        private void Write(object value)
        {
            this.textWriter.Write(value);
        }

        private void WriteLine()
        {
            this.textWriter.WriteLine();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && this.textWriter != null)
            {
                // Clearing the field makes a second Dispose do nothing.
                this.textWriter.Dispose();
                this.textWriter = null;
            }
        }
    }
}
