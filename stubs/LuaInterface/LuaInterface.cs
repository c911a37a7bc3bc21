// Stand-in for LuaInterface, the .NET binding of Lua 5.1, which no package registry serves.
// It holds only the members that System.Lua calls and hands the work on to NLua (Lua 5.4).
namespace LuaInterface
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// A Lua runtime.
    /// </summary>
    public class Lua : IDisposable
    {
        // The Lua 5.1 functions loadstring and setfenv, which Lua 5.4 lacks.
        private const string Compatibility = @"
loadstring = load
local getupvalue, setupvalue = debug.getupvalue, debug.setupvalue
function setfenv(f, env)
    local i = 1
    while getupvalue(f, i) ~= nil do
        if getupvalue(f, i) == '_ENV' then
            setupvalue(f, i, env)
            break
        end
        i = i + 1
    end
    return f
end";

        private NLua.Lua lua;

        /// <summary>
        /// Initializes a new instance of the <see cref="Lua"/> class.
        /// </summary>
        public Lua()
        {
            this.lua = new NLua.Lua();
            this.lua.State.Encoding = Encoding.UTF8;
            this.lua.DoString(Compatibility);
        }

        /// <summary>
        /// Gets the value of the global variable at the specified dotted path, such as "item.Name".
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <value>
        /// The value, or <c>null</c> where a part of the path is missing.
        /// </value>
        public object this[string fullPath]
        {
            get
            {
                if (fullPath == null)
                {
                    throw new ArgumentNullException("fullPath");
                }

                string[] names = fullPath.Split('.');
                object value = this.lua[names[0]];
                for (int i = 1; i < names.Length && value != null; i++)
                {
                    var table = value as NLua.LuaTable;
                    value = table == null ? null : table[(object)names[i]];
                }

                return Wrap(value);
            }
        }

        /// <summary>
        /// Runs the specified Lua chunk.
        /// </summary>
        /// <param name="chunk">The chunk.</param>
        /// <returns>The values that the chunk returns.</returns>
        public object[] DoString(string chunk)
        {
            try
            {
                return Array.ConvertAll(this.lua.DoString(chunk), Wrap);
            }
            catch (NLua.Exceptions.LuaException ex)
            {
                throw new LuaException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets the table at the specified dotted path.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <returns>The table, or <c>null</c> where there is none.</returns>
        public LuaTable GetTable(string fullPath)
        {
            return this[fullPath] as LuaTable;
        }

        /// <summary>
        /// Releases the Lua runtime.
        /// </summary>
        public void Dispose()
        {
            if (this.lua != null)
            {
                this.lua.Dispose();
                this.lua = null;
            }
        }

        // Gives numbers as double, and tables and functions as the stand-in's own classes.
        internal static object Wrap(object value)
        {
            if (value is long)
            {
                return (double)(long)value;
            }

            var table = value as NLua.LuaTable;
            if (table != null)
            {
                return new LuaTable(table);
            }

            var function = value as NLua.LuaFunction;
            if (function != null)
            {
                return new LuaFunction(function);
            }

            return value;
        }
    }

    /// <summary>
    /// A Lua function.
    /// </summary>
    public class LuaFunction
    {
        private readonly NLua.LuaFunction function;

        internal LuaFunction(NLua.LuaFunction function)
        {
            this.function = function;
        }

        /// <summary>
        /// Calls the function with the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The values that the function returns.</returns>
        public object[] Call(params object[] args)
        {
            try
            {
                return Array.ConvertAll(this.function.Call(args), Lua.Wrap);
            }
            catch (NLua.Exceptions.LuaException ex)
            {
                throw new LuaException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// A Lua table, enumerable as <see cref="DictionaryEntry"/> items.
    /// </summary>
    public class LuaTable : IEnumerable
    {
        private readonly NLua.LuaTable table;

        internal LuaTable(NLua.LuaTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// Gets the keys of the table.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return this.table.Keys;
            }
        }

        /// <summary>
        /// Returns an enumerator of the table's keys and values.
        /// </summary>
        /// <returns>An enumerator of <see cref="DictionaryEntry"/> items.</returns>
        public IEnumerator GetEnumerator()
        {
            var entries = new List<DictionaryEntry>();
            IDictionaryEnumerator enumerator = this.table.GetEnumerator();
            while (enumerator.MoveNext())
            {
                entries.Add(new DictionaryEntry(Lua.Wrap(enumerator.Key), Lua.Wrap(enumerator.Value)));
            }

            return entries.GetEnumerator();
        }
    }

    /// <summary>
    /// The exception that is thrown when Lua reports an error, of syntax or at run time.
    /// </summary>
    public class LuaException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LuaException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of this exception.</param>
        public LuaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
