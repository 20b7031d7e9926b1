/*
 * Serializable record pairing an id with two rate values.
 */
using System.Xml.Serialization;

[System.Serializable]
public class CharacterDamageData
{
    public string id;
    public float damageRate;
    public float blastUpRate;


    public CharacterDamageData()
    {
    }
}
