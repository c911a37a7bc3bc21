namespace System.Lua.Serialization
{
    /// <summary>
    /// Indicates that the properties returning values should not be serialized during serialization process.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class LuaIgnoreAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LuaIgnoreAttribute" /> class.
        /// </summary>
        public LuaIgnoreAttribute()
        {
        }
    }
}
