namespace System.Lua.Converters
{
    /// <summary>
    /// Provides methods for converting different Lua supported values
    /// from one type to another.
    /// </summary>
    internal interface ILuaTypeConverter
    {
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
        bool ReturnsLiteral { get; }

        /// <summary>
        /// Converts an object to a string representation.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <returns>
        /// A string that represents the object.
        /// </returns>
        string ConvertToString(object value);

        /// <summary>
        /// Converts a string to an object of the specific type.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>
        /// An object that represents the string.
        /// </returns>
        object ConvertFromString(string value);

        /// <summary>
        /// Determines whether this converter can convert an object to the provided type.
        /// </summary>
        /// <param name="targetType">The target type.</param>
        /// <returns>
        /// <c>true</c> if the converter can convert the object, otherwise <c>false</c>.
        /// </returns>
        bool CanConvertTo(Type targetType);

        /// <summary>
        /// Converts the value to an instance of another type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <returns>An object instance of the specified type.</returns>
        object ConvertTo(object value, Type targetType);

        /// <summary>
        /// Determines whether this converter can convert an object of the provided type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// <c>true</c> if this converter can convert an object of the provided type.
        /// </returns>
        bool CanConvertFrom(Type type);

        /// <summary>
        /// Converts an value of another type to an object instance of the type that is handled by this converter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// An object instance of the type that is handled by this converter.
        /// </returns>
        object ConvertFrom(object value);
    }
}
