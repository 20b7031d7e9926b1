/*
 * MonoBehaviour whose public Initialzation method has an empty body.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class SceneSkill : MonoBehaviour {

    public void Initialzation()
    {

    }
}
