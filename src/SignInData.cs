/*
 * Serializable sign-in entry holding an icon string and diamond and gold counts.
 */
using System;

[Serializable]
public class SignInData
{
	public string icon;

	public int diamondCount;

	public int goldCount;
}
