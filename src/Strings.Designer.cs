namespace System.Lua {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("System.Lua.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CouldNotParseMessage {
            get {
                return ResourceManager.GetString("CouldNotParseMessage", resourceCulture);
            }
        }
        
        internal static string OnlyFieldExpressionAndFieldNamesAllowed {
            get {
                return ResourceManager.GetString("OnlyFieldExpressionAndFieldNamesAllowed", resourceCulture);
            }
        }
        
        internal static string ValueTypeConverterMissing {
            get {
                return ResourceManager.GetString("ValueTypeConverterMissing", resourceCulture);
            }
        }
        
        internal static string ValueTypeMismatchMessage {
            get {
                return ResourceManager.GetString("ValueTypeMismatchMessage", resourceCulture);
            }
        }
        
        internal static string VariableTypeMismatchMessage {
            get {
                return ResourceManager.GetString("VariableTypeMismatchMessage", resourceCulture);
            }
        }
    }
}
