/*
 * Called when a server request fails; returning true marks the error as handled.
 */
public delegate bool ErrorCallBack(ErrorVO vo);
