/*
 * Calls RefillCells(0) once on the required LoopScrollRect when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LoopScrollRect))]
[DisallowMultipleComponent]
public class InitOnStart : MonoBehaviour {

	void Start ()
    {
        GetComponent<LoopScrollRect>().RefillCells(0);
    }
}
