/*
 * Chest states with fixed values: Preview 0, Unreceived 1, Received 2.
 */
using UnityEngine;

namespace ZendaRa
{
    public enum ChestState
    {
        Preview = 0,
        Unreceived = 1,
        Received = 2
    }
}
