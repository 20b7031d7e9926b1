/*
 * Serializable equipment entry: its id, defence and hp values, and its sprite name.
 */
using System;

[Serializable]
public class EquipData
{
    public string id;

    public float defence;

    public float hp;

    public string equipSpriteName;
}
