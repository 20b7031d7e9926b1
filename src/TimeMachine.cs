/*
 * Debug keys for Time.timeScale: Up adds 0.2, Down subtracts 0.2 and rounds to tenths, and Space
 * toggles between 0 and 1.
 */
using UnityEngine;

public class TimeMachine : MonoBehaviour {
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Time.timeScale += 0.2f;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // For example 1.3 gives 1.1, while 0.1 gives -0.1, which is clamped to 0.
            Time.timeScale = Mathf.Max(0, Mathf.Round((Time.timeScale - 0.2f) * 10) / 10);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (Time.timeScale == 0)
                Time.timeScale = 1;
            else
                Time.timeScale = 0;
        }
    }
}
