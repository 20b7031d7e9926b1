/*
 * Right movement button, mirroring the left one. Pointer enter sets the horizontal axis to 1, and
 * pointer up or exit resets it to 0. A second enter within 0.3 seconds presses RollButton.
 * Entering also sets the left button's pushTimeStamp to -0.3, so alternating between sides never
 * triggers a roll.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine;
using UnityEngine.EventSystems;

public class RightButtonControl :BaseInput,IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    private bool isDown = false;
    private float lastIsDownTime;
    // 获取对应输入
    private PlayerInput pi;
    public float pushTimeStamp;

    LeftButtonControl leftButtonControl;
    private float delay = 0.1f;
    
    void Start()
    {
        pi = FightSceneManager.Instance.MainPlayer.GetComponent<PlayerInput>();
        leftButtonControl = transform.parent.Find("left").GetComponent<LeftButtonControl>();
    }
    #region IPointerEnterHandler Members
    public void OnPointerEnter(PointerEventData eventData)
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        leftButtonControl.pushTimeStamp = -0.3f;
        pi.HorizontalAxis = 1;
        // For example, enters at 5.0 and 5.2 seconds differ by 0.2, which is under 0.3, so the
        // player rolls.
        if (Time.realtimeSinceStartup - pushTimeStamp < 0.3f)
        {
            pi.RollButton = ButtonState.DOWN;
        }
        pushTimeStamp = Time.realtimeSinceStartup;
    }
    #endregion
    #region IPointerUpHandler Members
    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        pi.HorizontalAxis = 0;
    }
    #endregion
    #region IPointerExitHandler
    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
        pi.HorizontalAxis = 0;

    }
    #endregion

    void NewLine()
    {
    }

}
