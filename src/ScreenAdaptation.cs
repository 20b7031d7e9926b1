/*
 * Chooses the CanvasScaler match mode once at start. Screens narrower than the 1370x768 design
 * ratio match width, and all others match height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenAdaptation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // 填该UI文件的宽高
        float canvasWidth = 1370f;
        float canvasHeight = 768f;
        float screenWidth = 0f;
        float screenHeight = 0f;
        float value = 0f;

        screenWidth = Screen.width;
        screenHeight = Screen.height;
        // UI文件宽高比
        float canvasRatio = canvasWidth / canvasHeight;
        //设备宽高比
        float screenRatio = screenWidth / screenHeight;

        if (screenRatio < canvasRatio)
        {
            // For example, a 1024x768 screen has ratio 1.33, below 1.78, so value becomes about
            // 1.34 and width is matched.
            value = canvasRatio / screenRatio;
        }

        CanvasScaler canvasScaler = transform.GetComponent<CanvasScaler>();
        // value stays 0 only when the screen is at least as wide as the design ratio.
        if (value == 0f)
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
    }
}
