/*
 * Switches scenes with no visual effect: Process ends at once, and DoTransition waits one frame
 * before loading screenId.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/SceneManager/Plain Transition")]
public class SMPlainTransition : SMTransition
{
	protected override IEnumerator DoTransition()
	{
		yield return null;

		Application.LoadLevel(this.screenId);
	}

	protected override bool Process(float elapsedTime)
	{
		return false;
	}
}
