// Stand-in for the maker's SQL2DB interop and its build tool (namespaces SQL2DB.Interop, Tools.Build): finding and
// loading the native database library (libdb).
using System.Runtime.InteropServices;

namespace SQL2DB.Interop {
	public static class LibrarySettings {
		public static string LibraryVersionRequired => "5.3";
	}

	public static class VirtualMachine {
		// the library is bound at the first call, as a P/Invoke would: a missing library throws here
		public static void VdbClose(int vdb) => NativeLibrary.Load($"libdb-{LibrarySettings.LibraryVersionRequired}.so");
	}
}

namespace Tools.Build {
	public class LibraryDetector {
		public string InstallFileName { get; set; }
		public string LibraryVersionRequired { get; set; }

		public bool Detect() {
			if(!NativeLibrary.TryLoad($"lib{InstallFileName}-{LibraryVersionRequired}.so", out var handle)) return false;
			NativeLibrary.Free(handle);
			return true;
		}
	}
}
