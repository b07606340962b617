/*
 * HTTP method of a DServerConnection request.
 */
public enum DRequestMethodType
{
	GET,
	POST,
	PUT,
	DELETE,
}
