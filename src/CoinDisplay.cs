/*
 * Keeps a coin label in step with the player's gold and makes its button open the activity screen.
 * OnEnable subscribes Refresh to the profile's goldRefreshEvent and OnDisable removes it, so a
 * hidden display gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class CoinDisplay : MonoBehaviour
{
    public Text coinText;
    public Button coinBtn;

    void Start()
    {
        Refresh(0);
        coinBtn.onClick.RemoveAllListeners();
        coinBtn.onClick.AddListener(OnCoinButtonClick);
    }

    private void OnCoinButtonClick()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        Singleton<ContextManager>.Instance.Push(new AcitivityContext());
    }

    /// <summary>
    /// The argument is not read; the text always shows the profile's current Gold.
    /// </summary>
    public void Refresh(int gap)
    {
        if (coinText != null)
        {
            coinText.text = StrategyGameData.Instance.profile.Gold.ToString();
        }
    }

    private void OnEnable()
    {
        Refresh(0);
        StrategyGameData.Instance.profile.goldRefreshEvent += Refresh;
    }

    private void OnDisable()
    {
        if (StrategyGameData.Instance != null)
        {
            StrategyGameData.Instance.profile.goldRefreshEvent -= Refresh;
        }
    }
}
