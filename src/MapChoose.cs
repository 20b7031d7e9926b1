/*
 * Holds a map index set to one more than the id given.
 */
using UnityEngine;

public class MapChoose : MonoBehaviour
{
    [HideInInspector]
    public int mapIndex;
    public void Initialize(int id)
    {
        mapIndex = id + 1;
    }
}
