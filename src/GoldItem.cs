/*
 * Animates a dropped coin or diamond from where it fell to the matching currency icon on the UI,
 * then credits the player and returns itself to the pool. Init places the object; for drops from
 * non-sky characters it starts a DOTween jump and waits flyWaitTime, while sky drops start flying
 * after 0.05 seconds. Both fly coroutines ease toward the icon each frame and end with GiveMoney,
 * which adds the drop's amount only when giveMoney is set.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 金币冲特效
/// </summary>
public class GoldItem : PoolObject
{
    /// <summary>
    /// Delay before a ground drop starts homing, counted from Init; sky drops ignore it.
    /// </summary>
    private float flyWaitTime;
    /// <summary>
    /// Selects the target icon: DIAMOND flies to the diamond icon and every other type flies to the
    /// gold icon.
    /// </summary>
    private GameCashType cashType;
    /// <summary>
    /// Supplies the amount and currency that GiveMoney credits. Its own cashType is checked there,
    /// independently of the field above.
    /// </summary>
    private DropItem dropItem;
    /// <summary>
    /// When false the flight still plays but nothing is credited.
    /// </summary>
    private bool giveMoney;
    private Vector3 lerpPosition;
    public override void InitOnce()
    {
        base.InitOnce();
    }
    public void Init(Vector3 startPosition, Vector3 endPosition, float flyWaitTime, GameCashType cashType, CharacterType characterType, DropItem dropItem
        , bool giveMoney)
    {
        this.flyWaitTime = flyWaitTime;
        this.cashType = cashType;
        this.dropItem = dropItem;
        this.giveMoney = giveMoney;
        gameObject.SetActive(true);
        transform.position = startPosition;

        // Ground drops hop to endPosition, with a jump height of 0.3 over 0.5 seconds, while
        // Fly_Ground waits. Sky drops never use endPosition.
        if (characterType != CharacterType.Sky)
        {
            transform.DOJump(endPosition, 0.3f, 1, 0.5f);
            StartCoroutine(Fly_Ground());
        }
        else
        {
            StartCoroutine(Fly_Sky());
        }

    }

    IEnumerator Fly_Sky()
    {
        lerpPosition = transform.position;
        yield return Yielders.GetWaitForSeconds(0.05f);
        switch (cashType)
        {
            case GameCashType.DIAMOND:
                while ((lerpPosition - DropPackManager.Instance.UI_diamond.position).magnitude > 2f)
                {
                    // Each frame covers 15% of the remaining gap, so the gap shrinks
                    // geometrically: 10 units become 8.5 after one frame. The loop stops once the
                    // gap is within 2 units.
                    lerpPosition = Vector3.Lerp(lerpPosition, DropPackManager.Instance.UI_diamond.position, 0.15f);
                    transform.position = lerpPosition;
                    yield return null;
                }
                GiveMoney();
                gameObject.SetActive(false);
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
                break;
            default:
                while ((lerpPosition - DropPackManager.Instance.UI_gold.position).magnitude > 2f)
                {
                    lerpPosition = Vector3.Lerp(lerpPosition, DropPackManager.Instance.UI_gold.position, 0.15f);
                    transform.position = lerpPosition;
                    yield return null;
                }
                GiveMoney();
                gameObject.SetActive(false);
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
                break;
        }
    }

    /// <summary>
    /// Same homing as Fly_Sky, except that the initial wait is flyWaitTime instead of 0.05 seconds.
    /// </summary>
    IEnumerator Fly_Ground()
    {
        lerpPosition = transform.position;
        yield return Yielders.GetWaitForSeconds(flyWaitTime);
        switch (cashType)
        {
            case GameCashType.DIAMOND:
                while ((lerpPosition - DropPackManager.Instance.UI_diamond.position).magnitude > 2f)
                {
                    lerpPosition = Vector3.Lerp(lerpPosition, DropPackManager.Instance.UI_diamond.position, 0.15f);
                    transform.position = lerpPosition;
                    yield return null;
                }
                GiveMoney();
                gameObject.SetActive(false);
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
                break;
            default:
                while ((lerpPosition - DropPackManager.Instance.UI_gold.position).magnitude > 2f)
                {
                    lerpPosition = Vector3.Lerp(lerpPosition, DropPackManager.Instance.UI_gold.position, 0.15f);
                    transform.position = lerpPosition;
                    yield return null;
                }
                GiveMoney();
                gameObject.SetActive(false);
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
                break;
        }
    }

    IEnumerator Hide()
    {
        yield return Yielders.GetWaitForSeconds(0.8f);
        gameObject.SetActive(false);
        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }
    /// <summary>
    /// Diamond and gold are added both to the saved profile and to the per-fight DropPackManager
    /// totals, and CHANGE_DIAMOND or CHANGE_GOLD is posted. Any other cash type credits nothing.
    /// </summary>
    void GiveMoney()
    {
        if (giveMoney)
        {
            if (dropItem.cashType == GameCashType.DIAMOND)
            {
                StrategyGameData.Instance.profile.Diamond += dropItem.currency;
                DropPackManager.Instance.TotalDiamond += dropItem.currency;
                Singleton<XJEventManager>.Instance.PostNotification("CHANGE_DIAMOND", this, EventArgs.Empty);
            }
            if (dropItem.cashType == GameCashType.GOLD)
            {
                Debugx.Log(dropItem.currency);
                StrategyGameData.Instance.profile.Gold += dropItem.currency;
                DropPackManager.Instance.TotalGold += dropItem.currency;
                Singleton<XJEventManager>.Instance.PostNotification("CHANGE_GOLD", this, EventArgs.Empty);
            }
        }
    }
}
