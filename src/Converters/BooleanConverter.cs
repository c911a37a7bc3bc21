namespace System.Lua.Converters
{
    /// <summary>
    /// Converts a Boolean object value to and from a Lua literal representation.
    /// </summary>
    internal class BooleanConverter : LuaTypeConverter<System.ComponentModel.BooleanConverter>
    {
        private const string True = "true";
        private const string False = "false";

        /// <summary>
        /// Converts the value to an instance of another type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <returns>
        /// An object instance of the specified type.
        /// </returns>
        public override object ConvertTo(object value, Type targetType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Only a boxed bool passes; a string such as "true" is rejected here rather than
            // parsed.
            if (value.GetType() != typeof(bool))
            {
                throw new ArgumentException("Value type mismatch", "value");
            }

            if (targetType == typeof(string))
            {
                // Lua's boolean literals are lowercase; the .NET text "True" would be read by Lua
                // as a variable name.
                if ((bool)value == false)
                {
                    return False;
                }

                return True;
            }

            return base.ConvertTo(value, targetType);
        }

        /// <summary>
        /// Gets a value indicating whether the value that is converted by this converter returns a literal value.
        /// </summary>
        /// <value>
        /// If <c>true</c>, the value returns a literal value,
        /// otherwise <c>false</c>.
        /// </value>
        /// <remarks>
        /// For example, <c>false</c> returns <c>true</c> but a <see cref="string"/> returns <c>false</c>.
        /// </remarks>
        public override bool ReturnsLiteral
        {
            // The converted text is a Lua token, so LuaWriter writes it bare instead of quoting it
            // as a string.
            get { return true; }
        }
    }
}
