/*
 * Severity of a log message; a logger writes messages at or above its configured level.
 */
public enum Level
{
	Debug,
	Info,
	Warn,
	Error,
	Fatal,
}
