/*
 * Turns a record read from a KBSocketConnection into what its proxy wants queued (null drops the
 * record). It runs on the socket's read thread.
 */
public delegate object FirstProcessSocketData(SocketData data);
