/*
 * Animates an experience bar from startPercent to levels plus endPercent, showing only the
 * fractional part, so each whole number crossed empties the bar and fires levelUp. InitAndPlay
 * must run first to arm playback. Update then closes 20% of the remaining gap each frame and stops
 * once timeLimit seconds pass.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExpProgressBar: MonoBehaviour
{
    public Image expBar;
    private float startFloat;
    private float endFloat;
    private float time;
    private float delayTime;
    public float timeLimit;
    private bool playToggle;
    private float lastFillAmount;
    private float currentFillAmount;

    public Action levelUp;

    public void InitAndPlay(int levels,float startPercent,float endPercent, float tweenTime,Action levelUp)
    {
        //检测等级
        startFloat = startPercent;
        // For example, levels 2 and endPercent 0.3 give 2.3, so the bar wraps twice and stops at
        // 30%.
        endFloat = levels + endPercent;
        time = 0;
        timeLimit = tweenTime;
        this.levelUp = levelUp;
        currentFillAmount = startFloat;
        playToggle = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (playToggle)
        {
            startFloat = Mathf.Lerp(startFloat, endFloat, 0.2f);
            // Lerp only approaches its target, so a target of exactly 1 would leave the fill just
            // under full. Snapping makes the fraction 0, so the wrap below is counted.
            if (startFloat >= 0.9999f && startFloat <= 1f)
            {
                startFloat = 1f;
            }
            time += Time.deltaTime;
            expBar.fillAmount = startFloat - Mathf.Floor(startFloat);
            //检测是否有等级增加
            lastFillAmount = currentFillAmount;
            currentFillAmount = expBar.fillAmount;
            // A drop in fill means the value crossed an integer.
            if (lastFillAmount > currentFillAmount)
            {
                if (levelUp != null)
                {
                    levelUp();
                }
            }
            // Playback stops on elapsed time, not on reaching endFloat.
            if (time > timeLimit)
            {
                playToggle = false;
            }
        }
    }
}
