/*
 * Called by a BinaryWebRequest once its whole reply has arrived.
 */
public delegate void ReceiveDataComplete<T>(BinaryWebRequest<T> req);
