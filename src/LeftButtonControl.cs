/*
 * Left movement button. Pointer enter sets the PlayerInput horizontal axis to -1, and pointer up
 * or exit resets it to 0. Two enters within 0.3 seconds set RollButton to DOWN. Entering also sets
 * the right button's pushTimeStamp to -0.3, which is always at least 0.3 seconds before now, so
 * pressing left then right never counts as a double tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class LeftButtonControl : BaseInput, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    private bool isDown = false;
    private float lastIsDownTime;
    // 获取对应输入
    private PlayerInput pi;
    public float pushTimeStamp;
    
   
    RightButtonControl rightButtonControl;
    private float delay = 0.2f;
    
    void Start()
    {
        // Requires FightSceneManager.MainPlayer and a sibling object named "right" to exist when
        // Start runs.
        pi = FightSceneManager.Instance.MainPlayer.GetComponent<PlayerInput>();
        rightButtonControl = transform.parent.Find("right").GetComponent<RightButtonControl>();
    }

    #region IPointerEnterHandler Members
    public void OnPointerEnter(PointerEventData eventData)
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        rightButtonControl.pushTimeStamp = -0.3f;
        pi.HorizontalAxis = -1;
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
