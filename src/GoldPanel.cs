/*
 * Animates the gold label when gold changes. Init sets the label and baseline from the profile.
 * Play shows a "+n" or "-n" tip, starts the "BeBig" animation and begins a short counting run that
 * Update drives: about 0.5 s of counting, then a snap to the profile value, and at 0.7 s the tip
 * hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class GoldPanel : MonoBehaviour
{

    public Text goldText;
    public HUDText tip;
    public Animator goldAnimator;
    private float oldGold;
    private float newGold;
    private int oldGoldInt;
    private int newGoldInt;
    private float time;
    private bool play;
    private int cost;
    private float delta;
    public void Play(int oldGold, int newGold)
    {
        this.oldGold = oldGold;
        this.newGold = newGold;

        oldGoldInt = oldGold;
        cost = newGold - oldGold;
        delta = 0;
        tip.gameObject.SetActive(true);
        if (newGold > oldGold)
        {
            // An unchanged amount takes the else branch and shows "-0"; the two branches differ
            // only in sign and animator controller index.
            tip.Add("+" + (newGold - oldGold), 0, 0, 3, true);
        }
        else
        {
            tip.Add("-" + (oldGold - newGold), 0, 1, 3, true);
        }
        goldAnimator.Play("BeBig");

        time = 0;
        play = true;

    }
    void Awake()
    {
        tip.gameObject.SetActive(false);
    }
    public void Init()
    {
        newGoldInt = StrategyGameData.Instance.profile.Gold;
        newGold = newGoldInt * 1f;
        oldGold = newGold;
        goldText.text = StrategyGameData.Instance.profile.Gold + string.Empty;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (play)
        {
            if (time > 0.5f)
            {
                oldGold = newGold;
                oldGoldInt = StrategyGameData.Instance.profile.Gold;
                goldText.text = oldGoldInt + string.Empty;
                if (time > 0.7f)
                {
                    tip.gameObject.SetActive(false);
                    play = false;
                }
            }
            else
            {
                // Each frame moves 10% of the way, e.g. from 100 toward 200 the label shows 110,
                // 119, 127 and so on.
                if (StrategyGameData.Instance.profile.Gold < 999999)
                {
                    oldGold = Mathf.Lerp(oldGold, newGold, 0.1f);
                    oldGoldInt = (int)(oldGold);
                    goldText.text = oldGoldInt + string.Empty;
                    tip.gameObject.SetActive(true);
                }
                else
                {
                    // Large totals count linearly instead: each frame adds cost·deltaTime/0.5, so
                    // a 1000 change at 60 fps grows about 33 per frame and reaches the profile
                    // value near 0.5 s.
                    delta += (cost / (0.5f / Time.deltaTime));
                    oldGoldInt = (int)(StrategyGameData.Instance.profile.Gold - cost + delta);
                    goldText.text = oldGoldInt + string.Empty;
                    tip.gameObject.SetActive(true);
                }

            }
        }
    }
}
