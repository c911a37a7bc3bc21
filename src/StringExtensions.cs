namespace System.Lua
{
    /// <summary>
    /// Extensions methods for String class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Determines whether the specified string contains any of the specified strings.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="substrings">The substrings.</param>
        /// <returns>
        /// <c>true</c> if the specified value contains any of the specified substrings; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsAny(this string value, string[] substrings)
        {
            foreach (var substring in substrings)
            {
                // string.Contains compares ordinally; the first match ends the search, and an
                // empty substrings array gives false.
                if (value.Contains(substring))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
