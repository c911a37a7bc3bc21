namespace System.Lua.Serialization
{
    internal static class TypeExtensions
    {
        /// <summary>
        /// Gets a value indicating whether the specified type is a dictionary type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// If <c>true</c> the specified type is a dictionary type,
        /// otherwise <c>false</c>.
        /// </returns>
        public static bool IsDictionary(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Matches the generic interface by name, so any closed IDictionary<TKey,TValue>
            // implementation qualifies.
            return type.GetInterface("IDictionary`2") != null;
        }

        public static bool IsLiteral(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // String and DateTime are listed because neither is primitive, yet each is written as
            // a single value.
            return type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(string) || type == typeof(DateTime);
        }
    }
}
