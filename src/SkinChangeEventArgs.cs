/*
 * Event arguments carrying a single event name string set at construction.
 */
using System;

public class SkinChangeEventArgs : EventArgs
{
	public string eventName;

	public SkinChangeEventArgs(string eventName)
	{
		this.eventName = eventName;
	}
}
