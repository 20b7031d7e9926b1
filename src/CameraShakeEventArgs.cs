/*
 * Event payload carrying the identifier of a damage box.
 */
using System;
public class CameraShakeEventArgs : EventArgs
{
    public string DamageBoxId;

    public CameraShakeEventArgs(string DamageBoxId)
    {
        this.DamageBoxId = DamageBoxId;
    }

    public CameraShakeEventArgs()
    {
    }
}
