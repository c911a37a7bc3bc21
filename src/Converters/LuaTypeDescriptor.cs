namespace System.Lua.Converters
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Provides methods for descriptions of Lua types.
    /// </summary>
    internal static class LuaTypeDescriptor
    {
        /// <summary>
        /// Exact-type registrations; these instances are shared by all callers, so they must keep
        /// no per-call state.
        /// </summary>
        private static readonly Dictionary<Type, ILuaTypeConverter> CustomTypeConverters =
            new Dictionary<Type, ILuaTypeConverter>
            {
                { typeof(bool), new BooleanConverter() }, 
                { typeof(DateTime), new PosixDateTimeConverter() }, 
            };

        /// <summary>
        /// Returns a converter for the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// A converter for the specified type.
        /// </returns>
        public static ILuaTypeConverter GetConverter(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Any other type gets a fresh wrapper around the component-model converter; neither
            // branch returns null.
            if (!CustomTypeConverters.ContainsKey(type))
            {
                return new LuaTypeConverter(TypeDescriptor.GetConverter(type));
            }

            return CustomTypeConverters[type];
        }

        /// <summary>
        /// Returns a converter for the type of a component.
        /// </summary>
        /// <param name="component">The component to get the converter for.</param>
        /// <returns>
        /// A converter for the type of the component.
        /// </returns>
        public static ILuaTypeConverter GetConverter(object component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            // Uses the runtime type, so a bool boxed as object still finds the Boolean converter.
            return GetConverter(component.GetType());
        }
    }
}
