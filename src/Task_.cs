/*
 * Serializable record of two int fields, with no logic.
 */
using System;

[Serializable]
public struct Task_
{
	public int ConditionNum;

	public int ComboNum;
}
