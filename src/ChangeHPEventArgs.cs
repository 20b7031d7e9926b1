/*
 * Event payload carrying the amount by which HP changed.
 */
using System;

public class ChangeHPEventArgs : EventArgs
{
    public float changeValue;

    public ChangeHPEventArgs(float changeValue)
    {
        this.changeValue = changeValue;
    }
}
