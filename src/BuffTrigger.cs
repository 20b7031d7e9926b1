/*
 * Applies a configured list of buffs to the owning Character, once at start and again whenever
 * that character raises CHARACTER_BORN. Start locates the character, then each BuffConfig becomes
 * a BuffData applied after its own delay, with the character as both causer and sufferer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZendaRa;
using ZendaRa.StrategyGameKit;

[Serializable]
public class BuffConfig
{
	public BuffType BuffType;

	[Header("开场多久触发(复活后会自动重新触发)")]
	public float Delay;

	[Header("作用量")]
	public float Value;

	/// <summary>
	/// Duration and Interval default to float.MaxValue for new instances; serialized inspector
	/// values replace that default.
	/// </summary>
	[Header("持续时间")]
	public float Duration = float.MaxValue;

	[Header("单次作用间隔")]
	public float Interval = float.MaxValue;

	[Header("特效名")]
	public string EffectResourcePath = string.Empty;
}

public class BuffTrigger : MonoBehaviour
{
	public List<BuffConfig> BuffList;

	private Character character;

	private void OnEnable()
	{
		Singleton<XJEventManager>.Instance.AddListener("CHARACTER_BORN", OnCharacterBorn);
	}

	private void OnDisable()
	{
		Singleton<XJEventManager>.Instance.RemoveListener("CHARACTER_BORN", OnCharacterBorn);
	}

	private void Start()
	{
		if (BuffList != null && BuffList.Count > 0)
		{
			StartCoroutine("GetCharacter");
		}
	}

	private IEnumerator GetCharacter()
	{
		character = GetComponent<Character>();
		if (character == null)
		{
			character = GetComponentInParent<Character>();
		}
		if (character == null)
		{
			character = GetComponentInChildren<Character>();
		}
		if (character == null)
		{
			// Not found yet: waits one frame and starts a fresh search coroutine, so the search
			// repeats every frame until a Character appears.
			yield return null;
			StartCoroutine("GetCharacter");
		}
		else
		{
			AddBuff();
			StopCoroutine("GetCharacter");
		}
	}

	private void AddBuff()
	{
		for (int i = 0; i < BuffList.Count; i++)
		{
			BuffData buffData = new BuffData();
			buffData.buffType = BuffList[i].BuffType;
			buffData.duration = BuffList[i].Duration;
			buffData.effectResourcePath = BuffList[i].EffectResourcePath;
			buffData.interval = BuffList[i].Interval;
			buffData.value = BuffList[i].Value;
			StartCoroutine(AddBuffDelay(buffData, BuffList[i].Delay));
		}
	}

	private IEnumerator AddBuffDelay(BuffData buffData, float delay)
	{
		yield return Yielders.GetWaitForSeconds(delay);
		BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(buffData), character, character);
	}

	private void OnCharacterBorn(object sender, EventArgs e)
	{
		// Only the character this trigger found reacts; births of other characters are ignored.
		if ((Character)sender == character)
		{
			AddBuff();
		}
	}
}
