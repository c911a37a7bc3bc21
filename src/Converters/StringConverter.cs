/*
 * Escapes strings for Lua source. Each character found in a fixed table of accented letters is
 * replaced by its run of "\DDD" decimal escapes, and all other characters pass through unchanged.
 * The table's keys are joined once into a regex character class, and ConvertTo uses that regex to
 * swap each match for its table value. The other queries and conversion back from strings are
 * inherited from the base wrapper.
 */
namespace System.Lua.Converters
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Converts a string object value to and from a Lua string literal representation.
    /// </summary>
    /// <remarks>
    /// Escapes Lua string literals using "\DDD" decimal escaped values.
    /// </remarks>
    internal class StringConverter : LuaTypeConverter<System.ComponentModel.StringConverter>
    {
        /// <summary>
        /// Static initializers run in textual order, and CharRegex reads this table's keys, so this
        /// field must stay declared first; if the two were swapped, EscapeCodes would still be null
        /// when the regex is built.
        /// </summary>
        private static readonly Dictionary<char, string> EscapeCodes = InitializeEscapeCodes();
        private static readonly Regex CharRegex = new Regex(
            string.Concat("[", new string(EscapeCodes.Keys.ToArray()), "]"), RegexOptions.Compiled);

        /// <summary>
        /// Each key must be a single char with no special meaning inside a regex character class,
        /// because the keys are joined into CharRegex without escaping.
        /// </summary>
        private static Dictionary<char, string> InitializeEscapeCodes()
        {
            return new Dictionary<char, string>
            {
                { 'õ', @"\195\181" }, 
                { 'ő', @"\197\145" }, 
                { 'à', @"\195\160" }, 
                { 'á', @"\195\161" }, 
                { 'â', @"\195\162" },
                { 'ã', @"\195\163" }, 
                { 'ä', @"\195\164" }, 
                { 'æ', @"\195\166" }, 
                { 'ç', @"\195\167" }, 
                { 'Ä', @"\195\132" }, 
                { 'Ö', @"\195\150" }, 
                { 'Ü', @"\195\156" }, 
                { 'ß', @"\195\159" }, 
                { 'è', @"\195\168" }, 
                { 'é', @"\195\169" }, 
                { 'ê', @"\195\170" }, 
                { 'ë', @"\195\171" }, 
                { 'ì', @"\195\172" }, 
                { 'í', @"\195\173" }, 
                { 'î', @"\195\174" }, 
                { 'ï', @"\195\175" }, 
                { 'ò', @"\195\178" }, 
                { 'ó', @"\195\179" }, 
                { 'ô', @"\195\180" }, 
                { 'ù', @"\195\185" }, 
                { 'ú', @"\195\186" }, 
                { 'û', @"\195\187" }, 
                { 'ű', @"\197\177" }, 
                { 'ü', @"\195\188" }, 
                { 'ñ', @"\195\177" }, 
                { 'ö', @"\195\182" }, 
                { 'ø', @"\195\184" }, 
                { 'œ', @"\197\147" },
            };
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
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.GetType() != typeof(string))
            {
                throw new ArgumentException("Value type mismatch", "value");
            }

            // targetType is not consulted, so every call returns the escaped string; for "açb" the
            // result is "a", then the table value for 'ç', then "b".
            return CharRegex.Replace((string)value, x => EscapeCodes[x.Value[0]]);
        }
    }
}
