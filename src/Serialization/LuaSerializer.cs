/*
 * Maps .NET objects to Lua assignments and back. Serialize writes "name = value" through a
 * LuaWriter and recurses on the runtime type: literals go straight to the writer, dictionaries
 * become keyed tables, lists become positional tables, and other objects become tables of their
 * public properties. Deserialize reads one global from a LuaReader and recurses on the requested
 * type. Lua tables fill new arrays, dictionaries or class instances, and scalars are returned as
 * they are or passed through the Lua type converters.
 */
namespace System.Lua.Serialization
{
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using global::LuaInterface;

    /// <summary>
    /// Provides methods that serialize and deserialize Lua variables.
    /// </summary>
    public static class LuaSerializer
    {
        /// <summary>
        /// Serializes the specified variable.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="value">The value.</param>
        public static void Serialize(LuaWriter writer, string variableName, object value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            // Only a null top-level value is rejected; null dictionary values and null list
            // elements reach SerializeValue and are written as nil.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Example: name "x" with new[] { 1, 2 } writes "x = { 1, 2, }" and then a line break,
            // and the trailing comma comes from WriteEndTableField.
            writer.WriteStartAssignment(variableName);
            SerializeValue(writer, value);
            writer.WriteEndAssignment();
        }

        private static void SerializeValue(LuaWriter writer, object value)
        {
            if (value == null)
            {
                SerializeLiteral(writer, value);
                return;
            }

            Type type = value.GetType();

            // These are written as a single expression by WriteLiteralExpression; for example,
            // true becomes true through the Boolean converter, and a DateTime becomes a whole
            // number of seconds.
            if (type.IsLiteral())
            {
                SerializeLiteral(writer, value);
                return;
            }

            // IsDictionary tests for the generic interface, but SerializeDictionary casts to the
            // non-generic IDictionary, so the value must implement both, as Dictionary<TKey,
            // TValue> does.
            if (type.IsDictionary())
            {
                // Proper cast is required for successful conversion.
                SerializeDictionary(writer, value);
                return;
            }

            // Arrays and lists.
            if (value is IList)
            {
                SerializeArray(writer, value);
                return;
            }

            // Classes and structs.
            SerializeClass(writer, value);
        }

        private static void SerializeLiteral(LuaWriter writer, object value)
        {
            writer.WriteLiteralExpression(value);
        }

        private static void SerializeDictionary(LuaWriter writer, object value)
        {
            writer.WriteStartTable();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                // Only int and string keys are accepted: 3 becomes "[3] = ", "name" becomes "name
                // = ", "a b" becomes a bracketed string index, and any other key type throws
                // ArgumentException.
                writer.WriteStartTableField(entry.Key);
                SerializeValue(writer, entry.Value);
                writer.WriteEndTableField();
            }

            writer.WriteEndTable();
        }

        private static void SerializeArray(LuaWriter writer, object value)
        {
            writer.WriteStartTable();
            foreach (object element in (IEnumerable)value)
            {
                // No field name is written, so Lua numbers the elements from 1 in enumeration
                // order.
                writer.WriteStartTableField();
                SerializeValue(writer, element);
                writer.WriteEndTableField();
            }

            writer.WriteEndTable();
        }

        private static void SerializeClass(LuaWriter writer, object value)
        {
            var valueType = value.GetType();
            writer.WriteStartTable();
            foreach (var property in valueType.GetProperties())
            {
                object[] attributes = property.GetCustomAttributes(typeof(LuaIgnoreAttribute), true);
                // Properties marked LuaIgnore are skipped, and so are indexers, which GetValue
                // cannot read with a null index list.
                if (attributes.Any() || property.GetIndexParameters().Any())
                {
                    continue;
                }

                object propertyValue = property.GetValue(value, null);
                // A null property is left out rather than written as nil, so on reading back it
                // keeps whatever value the constructor gave it.
                if (propertyValue != null)
                {
                    writer.WriteStartTableField(property.Name);
                    SerializeValue(writer, propertyValue);
                    writer.WriteEndTableField();
                }
            }

            writer.WriteEndTable();
        }

        /// <summary>
        /// Deserializes the specified variable to a locally typed value.
        /// </summary>
        /// <typeparam name="T">Type of deserialized value.</typeparam>
        /// <param name="luaReader">The Lua reader.</param>
        /// <param name="variableName">The name of the Lua variable what value to deserialize.</param>
        /// <returns>
        /// A deserialized value-typed instance.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1004",
            Justification = "Type parameter is required for deserialization as it cannot be inferred from the Lua representation.")]
        public static T Deserialize<T>(LuaReader luaReader, string variableName)
        {
            if (luaReader == null)
            {
                throw new ArgumentNullException("luaReader");
            }

            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            // An undefined variable yields null, and this cast accepts null only when T is a
            // reference or nullable type.
            return (T)DeserializeValue(luaReader[variableName], typeof(T));
        }

        private static object DeserializeValue(object value, Type targetType)
        {
            if (value == null)
            {
                return null;
            }

            if (targetType == value.GetType())
            {
                return value;
            }

            var luaTable = value as LuaTable;
            if (luaTable != null)
            {
                return DeserializeLuaTable(luaTable, targetType);
            }

            // Check if there is a converter from "value" to "targetType"
            var converter = Converters.LuaTypeDescriptor.GetConverter(value);
            if (converter != null && converter.CanConvertTo(targetType))
            {
                return converter.ConvertTo(value, targetType);
            }

            // Check if there is a converter from "targetType" to "value"
            converter = Converters.LuaTypeDescriptor.GetConverter(targetType);
            if (converter != null && converter.CanConvertFrom(value.GetType()))
            {
                return converter.ConvertFrom(value);
            }

            // Don't know what to do.
            throw new ArgumentException(Strings.ValueTypeMismatchMessage, "value");
        }

        private static object DeserializeLuaTable(LuaTable table, Type targetType)
        {
            // Arrays are tested first, then dictionaries, then any other class, so a value-type
            // target that is not a dictionary throws.
            if (targetType.IsArray)
            {
                return DeserializeArray(table, targetType);
            }

            if (targetType.IsDictionary())
            {
                return DeserializeDictionary(table, targetType);
            }

            if (targetType.IsClass)
            {
                return DeserializeClass(table, targetType);
            }

            throw new ArgumentException(Strings.ValueTypeMismatchMessage, "targetType");
        }

        private static object DeserializeArray(LuaTable table, Type targetType)
        {
            var elementType = targetType.GetElementType();
            // Each entry's value is converted to the element type in the order the table
            // enumerates its entries, and the table's keys are ignored.
            var deserializedObject = new ArrayList(table.Keys.Count);
            foreach (DictionaryEntry item in table)
            {
                deserializedObject.Add(DeserializeValue(item.Value, elementType));
            }

            return deserializedObject.ToArray(elementType);
        }

        private static object DeserializeDictionary(LuaTable table, Type targetType)
        {
            // The target needs a public parameterless constructor, and its first two generic
            // arguments are taken as the key and value types. If two Lua keys convert to the same
            // key, Add throws.
            var deserializedObject = (IDictionary)Activator.CreateInstance(targetType);
            var keyType = targetType.GetGenericArguments()[0];
            var valueType = targetType.GetGenericArguments()[1];
            foreach (DictionaryEntry item in table)
            {
                deserializedObject.Add(
                    DeserializeValue(item.Key, keyType),
                    DeserializeValue(item.Value, valueType));
            }

            return deserializedObject;
        }

        private static object DeserializeClass(LuaTable table, Type targetType)
        {
            // The instance is built with its parameterless constructor. Only string keys are
            // matched, by exact property name; other keys and unmatched names are ignored, and
            // each matched value is converted to that property's type.
            var deserializedObject = Activator.CreateInstance(targetType);
            foreach (DictionaryEntry item in table)
            {
                if (item.Key is string)
                {
                    var property = targetType.GetProperty((string)item.Key);
                    if (property != null)
                    {
                        property.SetValue(deserializedObject, DeserializeValue(item.Value, property.PropertyType), null);
                    }
                }
            }

            return deserializedObject;
        }
    }
}
