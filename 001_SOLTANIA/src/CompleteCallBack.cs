/*
 * Called with the decoded reply of a server request.
 */
public delegate void CompleteCallBack<T>(T data);
