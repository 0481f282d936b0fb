/*
 * Mutable settings bag for the shell host, in which any field left unassigned stays null.
 */
namespace QUAREVO;

public class ApplicationParameters {
	public string ApplicationMountPath;
	public string LogServer;
	public string ProjectDirectory;
	public string Repository;
	public string ServerClass;
	public string ServerAddress;
	public string ServerPort;
	public string TraceFlags;
}
