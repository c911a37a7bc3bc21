namespace System.Lua.Converters
{
    using System.ComponentModel;

    /// <summary>
    /// Converts an object value to and from a Lua value.
    /// </summary>
    internal class LuaTypeConverter : ILuaTypeConverter
    {
        /// <summary>
        /// Every member delegates to this converter unless a subclass overrides the virtual member.
        /// </summary>
        private readonly TypeConverter typeConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="LuaTypeConverter"/> class.
        /// </summary>
        /// <param name="typeConverter">The type converter.</param>
        public LuaTypeConverter(TypeConverter typeConverter)
        {
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            this.typeConverter = typeConverter;
        }

        /// <summary>
        /// Converts an object to a string representation.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <returns>
        /// A string that represents the object.
        /// </returns>
        public string ConvertToString(object value)
        {
            // Goes through the virtual ConvertTo, so overrides such as the Boolean and DateTime
            // ones shape the text; a ConvertTo that returns a non-string makes this cast throw
            // InvalidCastException.
            return (string)this.ConvertTo(value, typeof(string));
        }

        /// <summary>
        /// Converts a string to an object of the specific type.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>
        /// An object that represents the string.
        /// </returns>
        public object ConvertFromString(string value)
        {
            // Routes through the virtual ConvertFrom, so subclass overrides apply to strings too.
            return this.ConvertFrom(value);
        }

        /// <summary>
        /// Determines whether this converter can convert an object to the provided type.
        /// </summary>
        /// <param name="targetType">The target type.</param>
        /// <returns>
        ///   <c>true</c> if the converter can convert the object, otherwise <c>false</c>.
        /// </returns>
        public virtual bool CanConvertTo(Type targetType)
        {
            return this.typeConverter.CanConvertTo(targetType);
        }

        /// <summary>
        /// Determines whether this converter can convert an object of the provided type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if this converter can convert an object of the provided type.
        /// </returns>
        public virtual bool CanConvertFrom(Type type)
        {
            return this.typeConverter.CanConvertFrom(type);
        }

        /// <summary>
        /// Converts the value to an instance of another type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <returns>
        /// An object instance of the specified type.
        /// </returns>
        public virtual object ConvertTo(object value, Type targetType)
        {
            // The TypeConverter overloads without a culture argument use the current culture, so
            // formatting can differ between systems.
            return this.typeConverter.ConvertTo(value, targetType);
        }

        /// <summary>
        /// Converts an value of another type to an object instance of the type that is handled by this converter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// An object instance of the type that is handled by this converter.
        /// </returns>
        public virtual object ConvertFrom(object value)
        {
            return this.typeConverter.ConvertFrom(value);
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
        public virtual bool ReturnsLiteral
        {
            // False makes LuaWriter quote the converted text as a string literal; subclasses that
            // produce Lua tokens return true.
            get { return false; }
        }
    }
}
