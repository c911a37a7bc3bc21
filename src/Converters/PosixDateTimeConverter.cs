namespace System.Lua.Converters
{
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Converts a <see cref="DateTime"/> object value to and from a Lua literal representation.
    /// </summary>
    /// <remarks>
    /// Converts to and from UNIX timestamps.
    /// </remarks>
    internal class PosixDateTimeConverter : LuaTypeConverter<DateTimeConverter>
    {
        /// <summary>
        /// DateTime.UnixEpoch has Kind Utc, so values produced by ConvertFrom are UTC.
        /// </summary>
        private static readonly DateTime Epoch = DateTime.UnixEpoch;

        /// <summary>
        /// Determines whether this converter can convert an object to the provided type.
        /// </summary>
        /// <param name="targetType">The target type.</param>
        /// <returns>
        ///   <c>true</c> if the converter can convert the object, otherwise <c>false</c>.
        /// </returns>
        public override bool CanConvertTo(Type targetType)
        {
            if (targetType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(targetType);
        }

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
            // It is not possible to convert to System.DateTime again.
            // Converting to string poses a problem because of the language setting
            // of the system, so it is necessary to circumvent them using the
            // Math.Floor method. A local time is taken to UTC first, as the timestamp counts from the UTC epoch.
            if (targetType == typeof(string) && value is DateTime)
            {
                // Only Local values are shifted; Utc and Unspecified values are both taken as UTC.
                var dateTime = ((DateTime)value).Kind == DateTimeKind.Local ? ((DateTime)value).ToUniversalTime() : (DateTime)value;
                // Floor rounds toward minus infinity: 1.9 seconds after the epoch gives "1", and
                // 0.5 seconds before it gives "-1". Invariant culture keeps a plain minus sign and
                // no digit grouping.
                return Math.Floor((dateTime - Epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
            }

            return base.ConvertTo(value, targetType);
        }

        /// <summary>
        /// Determines whether this converter can convert an object of the provided type.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>
        ///   <c>true</c> if this converter can convert an object of the provided type.
        /// </returns>
        public override bool CanConvertFrom(Type sourceType)
        {
            // Lua numbers arrive as double, so this lets a timestamp be read back into a DateTime.
            if (sourceType == typeof(double))
            {
                return true;
            }

            return base.CanConvertFrom(sourceType);
        }

        /// <summary>
        /// Converts an value of another type to an object instance of the type that is handled by this converter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// An object instance of the type that is handled by this converter.
        /// </returns>
        public override object ConvertFrom(object value)
        {
            if (value is double)
            {
                // Seconds may be fractional; a value beyond the DateTime range throws
                // ArgumentOutOfRangeException.
                return Epoch.AddSeconds((double)value);
            }

            return base.ConvertFrom(value);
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
            get
            {
                // The timestamp is a Lua number, so it is written unquoted.
                return true;
            }
        }
    }
}
