/*
 * Opens the ad reward screen by loading the view prefab at the given resource path.
 */
using UnityEngine;

public class AdsRewardContext : ZendaRa.BaseContext
{
    public AdsRewardContext() : base(new ZendaRa.UIType("View/HomeScene/AdsRewardView"))
    {

    }
}
