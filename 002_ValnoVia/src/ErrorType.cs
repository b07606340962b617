/*
 * Kind of a fatal error reported through PrivetorFatalServerLogger; written to the log by name.
 */
public enum ErrorType
{
}
