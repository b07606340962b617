/*
 * EventArgs carrying one untyped payload, null when none is supplied.
 */
using System;
using UnityEngine;

public class SimpleEventArgs : EventArgs
{
	public object data;

	public SimpleEventArgs(object obj = null)
	{
		data = obj;
	}
}
