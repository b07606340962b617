/*
 * Holds a set of ignored string keys, plus a showNext flag that defaults to true.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModulePopVO
{

	public HashSet<string> ignores = new HashSet<string>();
	
	public bool showNext = true;
}
