/*
 * Wraps a single string-to-string dictionary in a public field.
 */
using System.Collections.Generic;

public class AppLangVO
{
	/// <summary>
	/// Stays null until assigned, since it has no initializer.
	/// </summary>
	public Dictionary<string, string> lang;
}
