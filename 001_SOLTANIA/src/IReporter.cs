/*
 * Sends a client error (message and type) to the server.
 */
public interface IReporter
{
	void ReportErrorToServer(string msg, string type);
}
