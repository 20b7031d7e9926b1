/*
 * Mirrors the coin display for diamonds. The label shows the profile's Diamond, refreshed through
 * diamondRefreshEvent while enabled, and the button opens the buy screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class DiamondDisplay : MonoBehaviour
{
    public Text diamondText;
    public Button diamondBtn;

    /// <summary>
    /// OnEnable runs before Start, so the first refresh happens twice; RemoveAllListeners keeps a
    /// single click handler.
    /// </summary>
    void Start()
    {
        Refresh(0);
        diamondBtn.onClick.RemoveAllListeners();
        diamondBtn.onClick.AddListener(OnDiamondButtonClick);
    }

    private void OnDiamondButtonClick()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
    }

    public void Refresh(int gap)
    {
        if (diamondText != null)
        {
            diamondText.text = StrategyGameData.Instance.profile.Diamond.ToString();
        }
    }

    private void OnEnable()
    {
        Refresh(0);
        StrategyGameData.Instance.profile.diamondRefreshEvent += Refresh;
    }

    /// <summary>
    /// If the game data singleton is already null at this point, unsubscribing is skipped.
    /// </summary>
    private void OnDisable()
    {
        if (StrategyGameData.Instance != null)
        {
            StrategyGameData.Instance.profile.diamondRefreshEvent -= Refresh;
        }
    }
}
