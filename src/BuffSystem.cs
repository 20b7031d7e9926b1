/*
 * Applies and removes Buff components on Character objects, resolving each buff class from its
 * BuffType enum name at run time. GetInstance lazily attaches the shared instance to the object
 * tagged UIRoot. Removal calls OnRemove before destroying a component and updates the character's
 * BuffList.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class BuffSystem : MonoBehaviour
{
	private static BuffSystem instance;

	private BuffSystem()
	{
	}

	public static BuffSystem GetInstance()
	{
		if (instance == null)
		{
			// Created on the first call only; later calls return the cached component.
			instance = GameObject.FindWithTag("UIRoot").AddComponent<BuffSystem>();
			if (instance == null)
			{
				Debugx.LogError("Buff系统没有找到要附着的游戏物体\"UIRoot\".");
			}
		}
		return instance;
	}

	public void AddSingleBuff(BuffInfo buffInfo, Character causer, Character sufferer)
	{
		if (sufferer == null)
		{
			Debugx.Log(causer.gameObject.name + "的" + buffInfo.BuffData.buffType.ToString() + "Buff的施放目标没有找到");
			return;
		}
		// Tries the enum name as a type name first, then under the ZendaRa.StrategyGameKit
		// namespace, so a buff class must share its enum member's name.
		System.Type type = System.Type.GetType(buffInfo.BuffData.buffType.ToString()) ?? System.Type.GetType("ZendaRa.StrategyGameKit." + buffInfo.BuffData.buffType);
		if (type == null)
		{
			Debugx.LogWarning("没有找到此名称Buff文件,确保Buff脚本名和枚举名一致 -- " + buffInfo.BuffData.buffType.ToString());
			return;
		}
		Buff buff;
		// An existing component of the same class is left as is and not re-initialised; only the
		// effect below still plays.
		if (sufferer.gameObject.GetComponent(type) == null)
		{
			buff = sufferer.gameObject.AddComponent(type) as Buff;
			buff.Init(buffInfo, causer, sufferer);
		}
		// Example: sufferer at x=3 and causer at x=1 gives 1; equal x gives -1.
		int direction = sufferer.transform.position.x > causer.transform.position.x ? 1 : -1;
		Singleton<ParticleManager>.Instance.PlayEffectWithRotation(buffInfo.BuffData.effectResourcePath, sufferer.transform.position, sufferer.transform.rotation, sufferer.transform, direction);
	}

	public void ForceRemoveSingleBuff(BuffType buffType, Character sufferer)
	{
		if (sufferer == null)
		{
			Debugx.Log("目标不存在");
			return;
		}
		System.Type type = System.Type.GetType(buffType.ToString()) ?? System.Type.GetType("ZendaRa.StrategyGameKit." + buffType);
		Component[] components = type == null ? new Component[0] : sufferer.gameObject.GetComponents(type);
		if (components.Length > 1)
		{
			Debugx.Log("在" + sufferer.gameObject.name + "身上找到了多个类型为" + buffType.ToString() + "的Buff");
			return;
		}
		if (components.Length == 0)
		{
			Debugx.Log("在" + sufferer.gameObject.name + "身上没有找到类型为" + buffType.ToString() + "的Buff");
			return;
		}
		Buff buff = components[0] as Buff;
		buff.OnRemove();
		sufferer.Extension.BuffList.Remove(buff);
		Object.Destroy(components[0]);
	}

	public void ForceRemoveAllBuff(Character character)
	{
		Buff[] buffs = character.GetComponentsInChildren<Buff>();
		for (int i = 0; i < buffs.Length; i++)
		{
			buffs[i].OnRemove();
			Object.Destroy(buffs[i]);
		}
		character.Extension.BuffList.Clear();
	}
}
