/*
 * Event arguments carrying one read-only object payload for socket events.
 */
using System;

public class KBSocketEventArgs : EventArgs
{
	private object data;
	
	public KBSocketEventArgs(object data)
	{
		this.data = data;
	}
	
	public object Data
	{
		get { return data; }		
	}
}
