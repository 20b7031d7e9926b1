/*
 * Handles a character standing up. On gaining control it waits the length of the current skeleton
 * animation on track 0, then sets the state to GROUND. After 0.45 seconds it starts easing the x
 * position 2.5 units forward for the team. DoMove applies that easing on each call, and
 * LosingControl stops it.
 */
using System.Collections;
using UnityEngine;

public class StandUpMovement_Common : ZendaRa.StrategyGameKit.StandUpMovement
{
	const float moveFrontDistance = 2.5f;
	float finalPosition;
	float lerpPosition;
	bool moveFront;
	public override ZendaRa.StrategyGameKit.AnimationState AnimationState {
		get {
			return base.AnimationState;
		}
	}

	public override ZendaRa.StrategyGameKit.Movement Init (ZendaRa.StrategyGameKit.Character character)
	{
		return base.Init (character);
	}

	public override void Reset ()
	{
		base.Reset ();
	}

	public override bool DoMove ()
	{
		if (moveFront) {
			// Covers 20% of the remaining gap per call. From a gap of 2.5 it moves 0.5, then 0.4,
			// and so on, nearing the target without landing on it exactly.
			lerpPosition = Mathf.Lerp(lerpPosition, finalPosition, 0.2f);
			transform.position = new Vector3(lerpPosition, transform.position.y, transform.position.z);
		}
		return true;
	}

	public override bool LosingControl ()
	{
		moveFront = false;
		return false;
	}

	public override void GainingControl ()
	{
		StartCoroutine(CountAnimationStop(character.AnimationBridge.SkeletonAnimation[0].state.GetCurrent(0).animation.duration));
		// The player team moves toward +x; every other team moves toward -x.
		if (character.Extension.TeamType == TeamType.Player) {
			finalPosition = transform.position.x + moveFrontDistance;
		} else {
			finalPosition = transform.position.x - moveFrontDistance;
		}

		// The lerp starts from the current x, so the first DoMove step is measured from where the
		// character stands now.
		lerpPosition = transform.position.x;
		StartCoroutine (MoveFront ());
	}

	IEnumerator MoveFront()
	{
		yield return Yielders.GetWaitForSeconds(0.45f);
		moveFront = true;
	}

	IEnumerator CountAnimationStop(float time)
	{
		yield return Yielders.GetWaitForSeconds(time);
		character.State = CharacterState.GROUND;
	}
}
