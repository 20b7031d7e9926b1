/*
 * Draws a character's health bar and floating change numbers. Init sets the starting value.
 * ChangeBlood stores the new value and either updates the bar at once or, after an optional delay,
 * first shows the difference from the last drawn value as HUD text. lastTimeBlood holds the value
 * last drawn, so each popup shows only the change since then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZendaRa.StrategyGameKit;
using UnityEngine.UI;
using DG.Tweening;

public class BloodPanel : MonoBehaviour
{
	public HUDText hudText;
	public Image bloodBar;

	float lastTimeBlood;
	float currentBlood;
	float bloodMax;
	float lerp_fillAmount;
    Character character;
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	public void Init(Character character, float currentBlood, float bloodMax)
	{
		this.currentBlood = currentBlood;
		this.bloodMax = bloodMax;
		lastTimeBlood = currentBlood;
		bloodBar.fillAmount = currentBlood / bloodMax;
        this.character = character;
    }

	public void ChangeBlood(float currentBlood, float bloodMax, bool showUI = true, float delayTime = 0f)
	{
		this.currentBlood = currentBlood;
		this.bloodMax = bloodMax;

		if (showUI)
			StartCoroutine(ShowChangeBloodUI(delayTime));
		else
		{
			lastTimeBlood = currentBlood;
			bloodBar.fillAmount = currentBlood / bloodMax;
		}
	}

    IEnumerator ShowChangeBloodUI(float delayTime)
    {
        yield return Yielders.GetWaitForSeconds(delayTime);
		// A loss of any size is shown: 100 to 87.5 shows "-12" after truncation. A gain must
		// exceed 1 to be shown.
		if (currentBlood < lastTimeBlood)
		{
			hudText.Add("-" + (int)(lastTimeBlood - currentBlood), 0, 0, 3f, false);
		}
		else if (currentBlood - lastTimeBlood > 1f)
		{
			hudText.Add("+" + (int)(currentBlood - lastTimeBlood),1,0,3f,false);
		}
		// Set after the popup, so the next change is measured from this value.
		lastTimeBlood = currentBlood;
		bloodBar.fillAmount = currentBlood / bloodMax;
	}
}
