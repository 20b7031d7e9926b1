/*
 * Serializable entry pairing an event and slot name with a texture.
 */
using UnityEngine;

[System.Serializable]
public class TextureRegister
{
    public string eventName;
    public string slotName;
    public Texture2D texture;
}
