/*
 * Wraps a string-to-string parameter map that starts out empty.
 */
using System.Collections.Generic;

public class UserActionParamsVO
{
    public Dictionary<string, string> dict = new Dictionary<string, string>();
}
