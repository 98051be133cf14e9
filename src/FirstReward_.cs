/*
 * Serializable record of three int fields: Type, ID and Num.
 */
using System;

[Serializable]
public struct FirstReward_
{
	public int Type;

	public int ID;

	public int Num;
}
