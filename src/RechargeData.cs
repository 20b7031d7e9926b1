/*
 * Serializable record pairing an id, diamond amount and recharge id.
 */
using System;

[Serializable]
public class RechargeData
{
	public string id;

	public int diamondCount;

	public string rechargeId;
}
