/*
 * Tears down a dying character when it gains control. It hides the blood bar, the shadow and the
 * first CrazyPoint child, then calls OnDead. It plays a death tone, starts the death effect chosen
 * by CharacterData.deathType, and retags Body colliders so they stop counting as bodies. The blood
 * bar is found by child path once in Init; DoMove and LosingControl defer to the base.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine;

public class DeathMovement_Common : DeathMovement
{
	private Transform bloodBar;
	private Transform bloodText;

	public override AnimationState AnimationState
	{
		get { return AnimationState.DIE; }
	}

	public override void Reset()
	{
		base.Reset();
	}

	public override Movement Init(Character character)
	{
		// transform.Find returns null when the path does not exist, which is why GainingControl
		// checks bloodBar before using it.
		bloodBar = transform.Find("Canvas/blooddown");
		bloodText = transform.Find("Canvas/BloodText");
		return base.Init(character);
	}

	public override void GainingControl()
	{
		base.GainingControl();

		if (bloodBar != null)
		{
			bloodBar.gameObject.SetActive(false);
		}
		if (character.Extension.Shadow != null)
		{
			character.Extension.Shadow.enabled = false;
		}
		//暗码框框也应该消失
		if (character.Extension.CrazyPoint.childCount > 0)
		{
			character.Extension.CrazyPoint.GetChild(0).gameObject.SetActive(false);
		}
		character.Extension.OnDead();
		//播放死亡音效
		if (character.Extension.TeamType == TeamType.Player)
		{
			AudioManager.Instance.PlayTone(character.CharacterData.deathTone);
		}
		else
		{
            // Players and bases use their own CharacterData tone. Other characters take their tone
            // from the config entry keyed by NPCData.characterId.
            if (character.Extension.IsBase)
            {
                AudioManager.Instance.PlayTone(character.CharacterData.deathTone);
            }
            else
            {
                AudioManager.Instance.PlayTone(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[character.Extension.NPCData.characterId].deathTone);
            }
		}

		//播放死亡特效
		switch (character.CharacterData.deathType)
		{
			case DeathType.ParticleAndAnimation:
				// The effect is spawned at AimPoint. If it carries a DeathPartcileSelector, that
				// selector is told the team so it can vary by side.
				GameObject deathEffect = ParticleManager.Instance.PlayEffect(character.CharacterData.DeathSpecialEffect, character.Extension.AimPoint);
				if (deathEffect.GetComponent<DeathPartcileSelector>() != null) deathEffect.GetComponent<DeathPartcileSelector>().SetTeamType(character.Extension.TeamType);
				character.Extension.ColliderController.HideAllColliders();
				// Both animation-driven types hide all colliders and leave recycling to the
				// coroutine. RagDoll only logs, so it neither hides nor recycles.
				StartCoroutine(character.AnimationBridge.RecycleAfterDeathAnimationComplete());//播放完动画就把角色回收
				break;
			case DeathType.PureAnimation:
				character.Extension.ColliderController.HideAllColliders();
				StartCoroutine(character.AnimationBridge.RecycleAfterDeathAnimationComplete());
				break;
			case DeathType.RagDoll:
				Debugx.LogError("Ragdoll?");
				break;
		}

		//死的时候别人不应该能打他
		foreach (Collider2D collider2D in transform.GetComponentsInChildren<Collider2D>())
		{
			if (collider2D.tag.Equals("Body")) collider2D.tag = "Body_NoUse";
		}
	}

	public override bool LosingControl()
	{
		return base.LosingControl();
	}

	public override bool DoMove()
	{
		return base.DoMove();
	}
}
