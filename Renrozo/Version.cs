/*
 * Holds version constants for the native library and assembly, in numeric and string forms.
 */
namespace Renrozo {

    internal class Version {
	
		public const int DLL_VERSION = 13003;
	
		public const string DLL_VERSION_NUMERIC = "1,30,3";
	
		public const string DLL_VERSION_STRING = "1.30c\0";

		public const string DLL_ASSEMBLY_VERSION_STRING = "1.30.3.0";

    }

}
