namespace Advanced.Domain.Resources
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Domain {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Domain() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Advanced.Domain.Resources.Domain", typeof(Domain).Assembly);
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
        
        internal static string Str_Loop {
            get {
                return ResourceManager.GetString("Str_Loop", resourceCulture);
            }
        }
        
        internal static string Str_Loop_Expansion {
            get {
                return ResourceManager.GetString("Str_Loop_Expansion", resourceCulture);
            }
        }
        
        internal static string Str_Loop_IOInterface {
            get {
                return ResourceManager.GetString("Str_Loop_IOInterface", resourceCulture);
            }
        }
        
        internal static string Str_Loop_Panel {
            get {
                return ResourceManager.GetString("Str_Loop_Panel", resourceCulture);
            }
        }
        
        internal static string Str_Loop_PeripheralBus {
            get {
                return ResourceManager.GetString("Str_Loop_PeripheralBus", resourceCulture);
            }
        }
        
        internal static string Str_Loop_UserInterface {
            get {
                return ResourceManager.GetString("Str_Loop_UserInterface", resourceCulture);
            }
        }
    }
}
