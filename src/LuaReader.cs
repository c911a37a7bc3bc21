namespace System.Lua
{
    using System.Diagnostics;
    using System.IO;
    using global::LuaInterface;

    /// <summary>
    /// LuaReader controls the reading process of Lua representation.
    /// </summary>
    public sealed class LuaReader : IDisposable
    {
        // Runs a chunk in an environment that writes its variables to the global table
        // but does not expose the libraries for files, processes, loading code or CLR access.
        private const string ChunkLoader = @"
return function(chunk)
    local blocked = {
        _G = true, os = true, io = true, debug = true, package = true,
        require = true, module = true, dofile = true, loadfile = true,
        load = true, loadstring = true, getfenv = true, setfenv = true,
        newproxy = true, collectgarbage = true,
        luanet = true, import = true, load_assembly = true, import_type = true,
        make_object = true, free_object = true,
        get_method_bysig = true, get_constructor_bysig = true,
    }
    local globals = _G
    local env = setmetatable({}, {
        __index = function(t, k)
            if blocked[k] then
                return nil
            end
            return globals[k]
        end,
        __newindex = globals,
        __metatable = false,
    })
    local f = assert(loadstring(chunk, 'chunk'))
    setfenv(f, env)
    f()
end";

        private global::LuaInterface.Lua luaRuntime;

        // The count of the runtime's own globals, which are not the chunk's variables.
        private int runtimeVariableCount;

        private LuaReader(string chunk)
        {
            if (chunk == null)
            {
                throw new ArgumentNullException("chunk");
            }

            this.luaRuntime = new global::LuaInterface.Lua();
            // Taken before the chunk runs, as the baseline that VariableCount subtracts. The
            // loader function is returned rather than stored in a global, so it adds nothing to
            // this count.
            this.runtimeVariableCount = this.luaRuntime.GetTable("_G").Keys.Count;

            try
            {
                Trace.TraceInformation("Interpreting Lua chunk...");
                // DoString returns the script's results; the first is the function the loader
                // script returns.
                var loader = (LuaFunction)this.luaRuntime.DoString(ChunkLoader)[0];
                // The chunk is passed as an argument, not spliced into Lua source, so its text
                // cannot change the loader. Syntax errors (through assert) and run-time errors
                // both surface as LuaException.
                loader.Call(chunk);
                Trace.TraceInformation("Lua chunk interpreted.");
            }
            catch (LuaException ex)
            {
                Trace.TraceError("Could not interpret Lua chunk: " + ex.Message);
                Trace.TraceInformation("Chunk: " + chunk);
                // The caller never receives an instance to dispose, so the runtime is released
                // here before throwing.
                this.luaRuntime.Dispose();
                throw new CouldNotInterpretException(Strings.CouldNotParseMessage, ex);
            }
        }

        /// <summary>
        /// The reader is read to its end but not disposed; the caller keeps ownership.
        /// </summary>
        private LuaReader(TextReader textReader)
            : this(textReader.ReadToEnd())
        {
        }

        /// <summary>
        /// Determines whether the specified Lua variable is defined.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns>
        ///   <c>true</c> if the variable is defined, otherwise <c>false</c>.
        /// </returns>
        public bool IsVariableDefined(string variableName)
        {
            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            // Lua has no separate undefined value, so a variable assigned nil also reads as null
            // and counts as not defined.
            return this[variableName] != null;
        }

        /// <summary>
        /// Gets the count of Lua global variables in the <see cref="LuaReader"/> chunk.
        /// </summary>
        public int VariableCount
        {
            get
            {
                // A chunk that assigns to a name the runtime already defines, such as print,
                // replaces it without raising this count.
                return this.luaRuntime.GetTable("_G").Keys.Count - this.runtimeVariableCount;
            }
        }

        /// <summary>
        /// Gets the value of Lua variable at the specified index.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <value>
        /// The Lua variable.
        /// </value>
        public object this[string fullPath]
        {
            get
            {
                // A dotted path such as "settings.width" reads a field of a nested table.
                return this.luaRuntime[fullPath];
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && this.luaRuntime != null)
            {
                this.luaRuntime.Dispose();
                // Clearing the field makes a second Dispose do nothing.
                this.luaRuntime = null;
            }
        }

        /// <summary>
        /// Creates an <see cref="LuaReader"/> instance.
        /// </summary>
        /// <returns>
        /// An <see cref="LuaReader"/> instance.
        /// </returns>
        public static LuaReader Create()
        {
            return new LuaReader(string.Empty);
        }

        /// <summary>
        /// Creates an <see cref="LuaReader"/> instance using the specified Lua chunk.
        /// </summary>
        /// <param name="chunk">The chunk.</param>
        /// <returns>
        /// An <see cref="LuaReader"/> instance.
        /// </returns>
        public static LuaReader Create(string chunk)
        {
            if (chunk == null)
            {
                throw new ArgumentNullException("chunk");
            }

            return new LuaReader(chunk);
        }

        /// <summary>
        /// Creates an <see cref="LuaReader"/> instance using the specified text reader.
        /// </summary>
        /// <param name="textReader">The text reader that contains the Lua chunk.</param>
        /// <returns>
        /// An <see cref="LuaReader"/> instance.
        /// </returns>
        public static LuaReader Create(TextReader textReader)
        {
            if (textReader == null)
            {
                throw new ArgumentNullException("textReader");
            }

            return new LuaReader(textReader);
        }
    }
}
