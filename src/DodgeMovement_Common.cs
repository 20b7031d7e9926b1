/*
 * Makes an AI character step back, or forward, along a random angle. Init loads a distance range
 * and a forward flag from the AI config keyed by AIBehaviorId. GainingControl rolls an angle and a
 * distance, then starts a coroutine that sets IDLE_FIGHT after distance / speed_back seconds.
 * Meanwhile DoMove moves the character at speed_back along that angle every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class DodgeMovement_Common : DodgeMovement
{
    private bool forwardDodge;
    private float dodgeDistance;
    private float dodgeDistance_min;
    private float dodgeDistance_max;
    private Dictionary<string, AIData> aiDictionary;
    private float theta;
    private bool cantDodge;
    private float speed;

    public override AnimationState AnimationState
    {
        get
        {
            if (forwardDodge) return AnimationState.MOBILE1;
            return AnimationState.BACK;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }
    public override Movement Init(Character character)
    {
        cantDodge = false;
        // An id of "-1" has no AI entry. cantDodge then turns GainingControl and DoMove into
        // no-ops.
        if (!character.CharacterData.AIBehaviorId.Equals("-1"))
        {
            aiDictionary = StrategyGameData.Instance.aiConfig.aiDictionary;
            dodgeDistance_min = aiDictionary[character.CharacterData.AIBehaviorId].dodgeDistance_min;
            dodgeDistance_max = aiDictionary[character.CharacterData.AIBehaviorId].dodgeDistance_max;
            forwardDodge = aiDictionary[character.CharacterData.AIBehaviorId].forward;
        }
        else cantDodge = true;

        return base.Init(character);
    }

    public override void GainingControl()
    {
        if (cantDodge) return;
        // theta is in degrees. Over [-90, 90] the cosine is never negative, so the horizontal sign
        // depends only on facing and forwardDodge, while the sine adds drift up or down.
        theta = Random.Range(-90f, 90f);
        dodgeDistance = Random.Range(dodgeDistance_min, dodgeDistance_max);

        StartCoroutine(WaitForDodgeOver());
    }

    public override bool LosingControl()
    {
        return false;
    }

    public override bool ForceMaintainControl()
    {
        return false;
    }

    public override bool DoMove()
    {
        if (cantDodge) return true;
        speed = character.CharacterData.speed_back * Time.deltaTime;
        // A backward dodge moves against the facing direction and a forward dodge moves with it. A
        // facing value other than 1 or -1 moves nothing.
        if (character.Extension.FacingDirection == -1)
        {
            if (!forwardDodge)
                character.Extension.Translate(speed * Mathf.Cos(theta * Mathf.PI / 180f),
                    speed * Mathf.Sin(theta * Mathf.PI / 180f), false);
            else
                character.Extension.Translate(-speed * Mathf.Cos(theta * Mathf.PI / 180f),
                    speed * Mathf.Sin(theta * Mathf.PI / 180f), false);
        }
        else if (character.Extension.FacingDirection == 1)
        {
            if (!forwardDodge)
                character.Extension.Translate(
                    -speed * Mathf.Cos(theta * Mathf.PI / 180f),
                    speed * Mathf.Sin(theta * Mathf.PI / 180f), false);
            else
                character.Extension.Translate(
                    speed * Mathf.Cos(theta * Mathf.PI / 180f),
                    speed * Mathf.Sin(theta * Mathf.PI / 180f), false);
        }

        return true;
    }

    private IEnumerator WaitForDodgeOver()
    {
        // Because the cosine and sine form a unit vector, the path covered equals the distance.
        // For example, a distance of 3 at speed_back 6 takes 0.5 s.
        yield return Yielders.GetWaitForSeconds(dodgeDistance / character.CharacterData.speed_back);
        character.State = CharacterState.IDLE_FIGHT;
    }
}
