/*
 * Called by a JsonWebRequest each time it polls, to read what has arrived.
 */
namespace ValnoVia.KPush
{
	public delegate void ReceiveDataComplete<T>(JsonWebRequest<T> req);
}
