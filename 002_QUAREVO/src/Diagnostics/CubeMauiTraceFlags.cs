/*
 * Empty marker classes; the network and events flags derive from the program flag.
 */
namespace QUAREVO.Diagnostics;

class CubeMauiProgramTraceFlag
	{ }

class CubeMauiNetworkTraceFlag : CubeMauiProgramTraceFlag
	{ }

class CubeMauiEventsTraceFlag : CubeMauiProgramTraceFlag
	{ }
