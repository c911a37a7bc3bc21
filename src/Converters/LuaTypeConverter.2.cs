namespace System.Lua.Converters
{
    using System.ComponentModel;

    /// <summary>
    /// Achieves an implementation of <see cref="LuaTypeConverter"/> by instantiating a
    /// converter of a concrete <see cref="TypeConverter"/> type.
    /// </summary>
    /// <typeparam name="TTypeConverter">The type of the type converter.</typeparam>
    internal class LuaTypeConverter<TTypeConverter> : LuaTypeConverter where TTypeConverter : TypeConverter, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LuaTypeConverter&lt;TTypeConverter&gt;"/> class.
        /// </summary>
        protected LuaTypeConverter()
            : base(new TTypeConverter())
        {
        }
    }
}
